/// <summary>
/// Offers a 2D drawing surface with calls for rectangles, ovals, arcs, lines, strings, images,
/// colour and font; in this code every drawing and setter call returns without effect,
/// getClipBounds returns null and create hands back this same object.
/// </summary>
public class Graphics {

    public Rectangle getClipBounds() {
        return null;
    }

    public void drawRect(int x, int y, int width, int height) {

    }

    public void setColor(MyColor color) { }

    public void fillRect(int x, int y, int width, int height) { }

    public void setFont(UnityEngine.Font font) { }

    public Graphics create(int x, int y, int width, int height) {
        return this;
    }

    public void drawImage(Image img, int x, int y, object observer) {
        
    }

    public void drawString(string str, int x, int y) { }

    public void drawOval(int x, int y, int width, int height) { }

    public void fillOval(int x, int y, int width, int height) { }

    public void fillArc(int x, int y, int width, int height, int _fromDegree, int _toDegree) { }

    public void drawLine(int x, int y, int x2, int y2) { }

    public void fill3DRect(int x, int y, int width, int height, bool bTrue) { }
}

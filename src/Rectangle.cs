/// <summary>
/// Plain mutable rectangle: integer position x, y plus width and height.
/// </summary>
public class Rectangle {
    public int x, y;
    public int width, height;
}

/*
 * Scrolls the renderer's main texture vertically at scrollSpeed plus a static bonus shared by
 * every instance, which UpdateSpeed eases toward bgScrollSpeedAddGoal; nothing moves while
 * ScreenGame.bPause is set.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public static float bgScrollSpeedAddGoal = 0;
    public static float scrollSpeedAdd = 0;
    public float scrollSpeed = 0.5f;
    private Vector2 scrollVector = new Vector2(0, 0);
    private Material material;
    private float offset = 0;

    void Start()
    {
        scrollSpeedAdd = 0;
        bgScrollSpeedAddGoal = 0;
        material = renderer.material;
    }

    public static void UpdateSpeed()
    {
        // Climbs 0.005 per call but drops straight to a lower goal: goal 0.012 gives 0.005, 0.010,
        // 0.015, then 0.012.
        if (bgScrollSpeedAddGoal > scrollSpeedAdd)
            scrollSpeedAdd += 0.005f;
        else if (bgScrollSpeedAddGoal < scrollSpeedAdd)
            scrollSpeedAdd = bgScrollSpeedAddGoal;
    }

    void Update()
    {
        if (!ScreenGame.bPause)
        {
            offset += Time.deltaTime * (scrollSpeed + scrollSpeedAdd);
            if (offset > 1)
                offset = offset - 1;

            scrollVector.y = offset;

            renderer.material.SetTextureOffset("_MainTex", scrollVector);
        }
    }

}

/*
 * Static degree and radian conversion plus random helpers, all drawing from one shared
 * System.Random.
 */
using UnityEngine;
using System;

public class MathUtil {
    private static System.Random rand = new System.Random();

    public static float toRadian(float degree) {
        return (degree == 0) ? 0 : (float)(degree * Math.PI / 180);
    }

    public static float toDegree(float radian) {
        return (radian == 0) ? 0 : (float)(radian * 180 / Math.PI);
    }

    public static int getRandom(int from, int to) {
        // Next excludes its upper bound, so to + 1 makes to inclusive: getRandom(1, 6) returns 1
        // to 6.
        return rand.Next(from, to + 1);
    }

    public static float random() {
        return (float) rand.NextDouble();
    }
}

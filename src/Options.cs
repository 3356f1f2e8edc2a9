/*
 * Global settings held in static fields, defaulting to flicker enabled and shake level 2.
 */
using UnityEngine;

public static class Options
{
    public static bool noFlicker = false;
    public static int screenShakeLevel = 2;
   
}

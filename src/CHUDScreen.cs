/*
 * Holds a static instance and the HUD mode; no code here sets either.
 */
using UnityEngine;


public class CHUDScreen {
    public static CHUDScreen instance;
    public EHudMode HudInterfaceMode;
}

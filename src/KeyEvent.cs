/*
 * Carries one key event as an ID, KEY_PRESSED or KEY_RELEASED, plus a key code from the VK_
 * constants; both are fixed in the constructor and read through getters.
 */
using UnityEngine;

public class KeyEvent {
    /// <summary>
    /// Key codes use 0 to 7 and 25 to 28, apart from the event IDs 10 and 11.
    /// </summary>
    public const int VK_P = 0;
    public const int VK_Z = 1;
    public const int VK_X = 2;
    public const int VK_C = 3;
    public const int VK_N = 4;
    public const int VK_L = 5;
    public const int VK_S = 7;
    public const int VK_SPACE = 6;
    public const int KEY_RELEASED = 10;
    public const int KEY_PRESSED = 11;
    public const int VK_UP = 25;
    public const int VK_DOWN = 26;
    public const int VK_LEFT = 27;
    public const int VK_RIGHT = 28;



    int keyID;
    int keyCode;

    public KeyEvent(int keyID, int keyCode) {
        this.keyID = keyID;
        this.keyCode = keyCode;
    }

    public int getID() {
        return keyID;
    }

    public int getKeyCode() {
        return keyCode;
    }
}

/*
 * Subclass of JO that adds no members or behaviour of its own.
 */
using UnityEngine;

public class OnScreenKeyboard : JO {

}

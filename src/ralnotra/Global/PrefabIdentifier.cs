/*
 * Tags a prefab with a Type; Awake logs an error and destroys any object left at NONE. Other
 * values sit in ranges starting at 1001 and 8001.
 */
using System;
using UnityEngine;

public class PrefabIdentifier : MonoBehaviour
{
    public PrefabIdentifier.Type type;

    private void Awake()
    {
        if (this.type == Type.NONE)
        {
            Watchdog.LogError("Missing Identifier, destroy the prefab");
            Destroy(this.gameObject);
        }
    }

    public enum Type
    {
        NONE,

        MENU_OPTION_DUNGEON = 1001,
        MENU_OPTION_STAGE,
        MENU_OPTION_BASIC,
        MENU_OPTION_CARD,
        MENU_OPTION_PLAYER,

        AUDIO_SOURCE_TEMPLATE = 8001,
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Commonly used methods in the whole application, some methods may use GameData class to get information, such as level, server time
/// </summary>
public static class Common {
    /// <summary>
    /// Tweens 0 to 1 linearly over duration and passes the progress to onUpdate.
    /// </summary>
    public static void iTweenChange(GameObject go, float duration, Action<float> onUpdate) {
        iTween.ValueTo(go, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", duration,
            "easetype", iTween.EaseType.linear,
            "onupdate", (Action<object>)(newVal => {
                        onUpdate((float)newVal);
                    })
            ));
    }

    /// <summary>
    /// A standard nowtime for DB operation, because timezone changed by time, we need timestamp as a standard to update Now (Local Time) and UtcNow (Server Time)
    /// </summary>
    public static DateTime LocalNow { get {
        // Device clock, with no server offset applied.
        return DateTime.Now;
    }}

    /// <summary>
    /// Remote server time
    /// </summary>
    public static DateTime Now { get {
        // UTC plus the user's zone in hours plus the server offset in seconds. Example: zone 8 and
        // offset -30 give UTC + 8 h - 30 s. Plain UTC until user data exists.
        DateTime time = DateTime.UtcNow;
        if (Game.runtimeData != null && Game.runtimeData.user != null) {
            time = time.AddHours(Game.runtimeData.user.timeZone);
            time = time.AddSeconds(Game.runtimeData.serverTimeOffset);
        }
        return time;
    }}

    /// <summary>
    /// Remote server time
    /// </summary>
    public static DateTime UtcNow { get {
        // Applies only the server offset and does not need a user.
        DateTime time = DateTime.UtcNow;
        if (Game.runtimeData != null && Game.runtimeData.serverTimeOffset != 0) {
            time = time.AddSeconds(Game.runtimeData.serverTimeOffset);
        }
        return time;
    }}

    /// <summary>
    /// Return the client's unixtimestamp.
    /// </summary>
    /// <returns>The time stamp based off of the server offset</returns>
    public static int getTimeStamp()
    {        
        // Requires Game.runtimeData to be set; unlike Now and UtcNow there is no null check.
        return Watchdog.GetTimeStamp()+Game.runtimeData.serverTimeOffset;
    }

    /// <summary>
    /// Convert from unix timestamp to DateTime
    /// </summary>
    /// <param name="unixTimeStamp">Unix time stamp.</param>
    public static DateTime getDateTime(int unixTimeStamp)
    {
        return Watchdog.GetDateTime(unixTimeStamp);
    }

    /// <summary>
    /// Convert from unix timestamp to Local DateTime
    /// </summary>
    /// <param name="unixTimeStamp">Unix time stamp.</param>
    public static DateTime getLocalDateTime(int unixTimeStamp)
    {
        DateTime time = Watchdog.GetDateTime(unixTimeStamp);
        // Uses the device zone, not the user's timeZone that Now uses.
        time = time.AddHours(Native.SystemInformation.TimeZone); // time zone could be negative
        return time;
    }   

    /// <summary>
    /// Calculate the time difference between two DateTime
    /// </summary>
    /// <returns>The difference between two times. (time1-time2)</returns>
    public static TimeSpan timeDifference(DateTime time1, DateTime time2)
    {
        return time1-time2;
    }

    /// <summary>
    /// Test current time within time period
    /// </summary>
    /// <returns>Whether current time is in the period of startTime and endTime</returns>
    public static bool timeWithinPeriod(DateTime startTime, DateTime endTime, DateTime checkTime = default(DateTime))
    {
        // default to test inputType valid
        if (checkTime == default(DateTime)) checkTime = DateTime.Now;
        
        if (checkTime > startTime && checkTime < endTime) {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Convert int to string in the thousand delimited format.
    /// If Number is 123456, then we get "123,456"
    /// </summary>
    /// <returns>Thousand delimited string.</returns>
    public static string number(int num)
    {
        // 0 gives "0" and -1234 gives "-1,234"; the group separator follows the current culture.
        return string.Format("{0:#,###0}", num);
    }

    /// <summary>
    /// Compares two list. Output true if the lists are identical
    /// </summary>
    /// <returns>True, if lists are identical, false otherwise.</returns>
    /// <param name="list1">List1.</param>
    /// <param name="list2">List2.</param>
    public static bool ListCompare<T>(List<T> list1, List<T> list2) {
        // Set comparison: order and duplicates are ignored, so [1,1,2] equals [2,1]. Null lists
        // throw.
        return !list1.Except(list2).Union(list2.Except(list1)).Any();
    }

    /// <summary>
    /// Format is #RRGGBBAA, e.g. opaque red gives "#FF0000FF". A Color argument converts to Color32
    /// implicitly.
    /// </summary>
    public static string ColorToHex (Color32 color) {
        string outputString = "#";
        outputString += color.r.ToString ("X2");
        outputString += color.g.ToString ("X2");
        outputString += color.b.ToString ("X2");
        outputString += color.a.ToString ("X2");
        return outputString;
    }

    public static string ColorText (string text, int r, int g, int b, int a = 255) {
        // Channels are 0..255 each, e.g. (255, 0, 0) gives "#FF0000FF".
        return ColorText(text, new Color (r / 255f, g / 255f, b / 255f, 1f));
    }

    public static string ColorText (string text, Color color) {
        return "<color=" + ColorToHex(color) + ">" + text + "</color>";
    }

    /// <summary>
    /// TextMesh.GetScreenRect always return wrong bound.Y.
    /// This function do the adjustment
    /// </summary>
    /// <returns>The accurate bounds height.</returns>
    public static float GetAccurateBoundHeight(TextMesh tm) {
        // Example: fontSize 20, characterSize 1 and lineSpacing 1 subtract 20 * 1 / 10 * 0.5 = 1
        // unit.
        return tm.renderer.bounds.size.y - tm.fontSize * tm.characterSize / 10f * (tm.lineSpacing - 0.5f);
    }

    public static string GetSortingTypeName(SortType sortType) {
        switch (sortType) {
        case SortType.NEW_GET:
            return Locale.t("LABEL_61");
        case SortType.ATTRIBUTE:
            return Locale.t("LABEL_60");
        case SortType.FAVOUR:
            return Locale.t("LABEL_103");
        case SortType.HP:
            return Locale.t("LABEL_14");
        case SortType.ATTACK:
            return Locale.t("LABEL_13");
        case SortType.RECOVER:
            return Locale.t("LABEL_12");
        case SortType.CANEVOLVE:
            return Locale.t("LABEL_125");
        case SortType.CANUPGRADE:
            return Locale.t("LABEL_124");
        case SortType.LAST_ONLINE:
            return Locale.t("LABEL_62");
        case SortType.SELL_COIN:
            return Locale.t("LABEL_145");
        case SortType.MERGE_EXP:
            return Locale.t("LABEL_144");
        case SortType.USED_TIME:
            return Locale.t("MENU_95");
        default:
            // Returned unlocalized.
            return "Undefine";
        }
    }

	/// <summary>
	/// Gets the index of the searched value from a sorted array.
	/// </summary>
	/// <returns>The index.</returns>
	public static int GetIndexOf(int[] array, int searchVal) {
		// Linear scan, so any order works. Returns the first match, or -1 when absent.
		if (array.Length <= 0) return -1;

		for (int i = 0; i < array.Length; i++) {
			if (array[i] == searchVal) {
				return i;
			}
		}
		return -1;
	}

    /// <returns>The index.</returns>
    public static int GetRelativeIndexOf(int[] array, int searchVal) {
        // Counts positive entries before the first match, skipping zero and negative ones.
        // Example: [3,0,5,7] with 7 gives 2. When the value is absent it returns the count of all
        // positive entries, not -1.
        if (array.Length <= 0) return -1;

        int counter = 0;
        for (int i = 0; i < array.Length && array[i] != searchVal; i++) {
            if (array[i] != searchVal && array[i] > 0) {
                counter++;
            }
        }
        return counter;
    }

    /// <summary>
    /// Replaces the tags of the message.
    /// Currently available tag set:
    /// @timestamp: "YY/MM/DD hh:mm:ss [+-]HHMM" (24-hour clock)
    /// Example: "12/31/09 03:16:05 +0800"
    /// Note that localization key has already been replaced.
    /// </summary>
    /// <returns>The message.</returns>
    public static string ReplaceMessage(string message) {
        Dictionary<string, string> tagDictionary = new Dictionary<string, string>();

        // Date and time use the device culture and clock, while the zone comes from the user data,
        // which must exist. Minutes are always "00", e.g. zone -5 gives "-0500".
        tagDictionary.Add("@timestamp", 
                          Common.LocalNow.ToShortDateString() + " " + 
                          Common.LocalNow.ToShortTimeString() + " " + 
                          (Game.runtimeData.user.timeZone < 0 ? "-" : "+") + 
                          String.Format("{0:00}00", Math.Abs(Game.runtimeData.user.timeZone)));

        // Replaces every occurrence of each tag.
        foreach (KeyValuePair<string, string> kv in tagDictionary) {
            message = message.Replace(kv.Key, kv.Value);
        }
        return message;
    }

    /// <summary>
    /// Creates a unity game object of a card
    /// </summary>
    public static GameObject CreateMonsterMeshGO(Card card) {

        // Valid shadowType is 1..shadowHeight.Length. Anything else is logged and the card itself
        // is changed to 1.
        if (card.shadowType <= 0 ||
            card.shadowType - 1 >= MaterialLib.shadowHeight.Length) {
            Watchdog.LogError("wrong shadowType passed from server. cardTypeReceived: " + card.shadowType);
            card.shadowType = 1;
        }

        // Table values are scaled by 640/2 and 960/2, e.g. a width of 0.25 gives 80.
        GameObject shadowGO = CreateRect.Create(
            MaterialLib.shadowWidth[card.shadowType - 1]  * 640f / 2f,
            MaterialLib.shadowHeight[card.shadowType - 1]  * 960f / 2f,
            MaterialLib.gamePlayMat,
            MaterialLib.shadowUV[card.shadowType - 1].x,
            64);
        shadowGO.AddComponent<DestroyMeshOnDisable>();
        Texture monsterTexture = TextureLoader.GetMonsterTexture(card.monsterId);
        // Card size units are multiplied by 42.5, e.g. height 2 gives 85.
        float scaleFactor = 42.5f;
        GameObject monsterGO = CreateRect.Create(
                card.width * scaleFactor, 
                card.height * scaleFactor, 
                monsterTexture,
                EnemyData.GetUV(monsterTexture, card.width, card.height),
                64);
        monsterGO.AddComponent<DestroyMeshOnDisable>();
        // tmpMesh holds the mesh from the latest CreateRect.Create call, so this must come right
        // after monsterGO is created. The pivot moves by the scaled height plus shadowOffsetY.
        ModifyMesh.ChangePivotPoint(
            CreateRect.tmpMesh,
            new Vector3(0, card.height * scaleFactor + card.shadowOffsetY, 0));

        // Shadow sits one unit behind on z, shifted by shadowOffsetX.
        shadowGO.transform.position = new Vector3(
            monsterGO.transform.position.x + card.shadowOffsetX,
            monsterGO.transform.position.y,
            monsterGO.transform.position.z + 1);
        
        // Positioned in world space first, then parented so it follows the monster.
        shadowGO.transform.parent = monsterGO.transform;

        return monsterGO;
    }

    /// <summary>
    /// Creates game menu masks. 
    /// </summary>
    /// <returns>The game menu mask.</returns>
    /// <param name="rect">Transform's position represents lower-left corner of rect. Dimension of rect represents its width and height. (Some name like "width", "height" has been remove since we already have GetComponent&lt;transform&gt;().position, .width, .height)</param>
    /// <param name="isTransparent">If set to <c>true</c> is transparent.</param>
    public static Transform CreateGameMenuMask(Rect rect, bool isTransparent = false) {
        // Only one mask exists at a time; the previous one is destroyed.
        if (MenuLayer.TutorMask != null) {
            GameObject.Destroy(MenuLayer.TutorMask);
        }

        // Rect y is negated because the mask spans 0..-960 on y over a 640x960 area. The rect
        // gives the inner region.
        Transform maskTransform = CreateMesh.CreateMask( 
                                    new Float4(0, 0, 640f, -960f), 
                                    new Float4(rect.x, -rect.y, rect.x + rect.width, -rect.y - rect.height), 40, 0.8f).transform;

        if (isTransparent) {
            // Must follow CreateMask directly, since tmpMesh is its mesh. The array length must
            // match the mask's 12 vertices.
            CreateMesh.tmpMesh.colors = new Color[12] {
                new Color(0,0,0,0), new Color(0,0,0,0), new Color(0,0,0,0), new Color(0,0,0,0), new Color(0,0,0,0), new Color(0,0,0,0),
                new Color(0,0,0,0), new Color(0,0,0,0), new Color(0,0,0,0), new Color(0,0,0,0), new Color(0,0,0,0), new Color(0,0,0,0),
            };
        }

        // Placed 200 units along z from the dialog layer.
        maskTransform.position = MenuLayer.dialogLayer_T.position + new Vector3(0,0,200);
        // The collider and Button make the mask receive taps.
        maskTransform.gameObject.AddComponent<MeshCollider>();
        maskTransform.gameObject.AddComponent<Button>();
        maskTransform.gameObject.AddComponent<DestroyMeshOnDisable>();

        MenuLayer.TutorMask = maskTransform.gameObject;

        return maskTransform;
    }

    /// <summary>
    /// Mapping Uv to Mesh with transform x,y,width,height
    /// </summary>
    /// <param name="go">Game object.</param>
    /// <param name="x">the X coordinate on the Texture image where the TextureFrame will start.</param>
    /// <param name="y">the Y coordinate on the Texture image where the TextureFrame will start.</param>
    /// <param name="width">The width in pixels of the TextureFrame.</param>
    /// <param name="height">The height in pixels of the TextureFrame</param>
    public static void UVmapping(GameObject go, float x, float y, float width, float height) {
        MeshFilter mf = go.GetComponent<MeshFilter>();
        // Without a texture the mesh is left unchanged.
        if (go.renderer.sharedMaterial.mainTexture == null) return; // Sprites don't have mainTexture
        float xScale = go.renderer.sharedMaterial.mainTexture.width;
        float yScale = go.renderer.sharedMaterial.mainTexture.height;
        // Pixels are converted to UV by dividing by the texture size, e.g. x 128 on a 1024-wide
        // texture gives 0.125. Vertex order is upper-left, upper-right, lower-left, lower-right.
        Vector2 upperLeftUV = new Vector2(x / xScale, y / yScale);
        Vector2 lowerRightUV = new Vector2((x + width) / xScale, (y + height) / yScale);
        // Failures, such as a missing MeshFilter, are logged instead of thrown.
        try {
            mf.mesh.uv = new Vector2[4] {
                upperLeftUV, new Vector2(lowerRightUV.x, upperLeftUV.y), new Vector2(upperLeftUV.x, lowerRightUV.y), lowerRightUV
            };
        }
        catch (Exception e) {
            Watchdog.LogError("*** UVmapping Exception ***\n" + e.ToString() + "\n" + e.StackTrace);
        }
    }
}

/// <summary>
/// Format "one;many" picks the first form when arg is 1 and the second otherwise, e.g.
/// {0:card;cards} with 3 gives "3 cards". arg must be an int, and both forms are needed.
/// </summary>
public class PluralFormatProvider : IFormatProvider, ICustomFormatter
{
    public object GetFormat (Type formatType)
    {
        return this; 
    }
    
    public string Format (string format, object arg, IFormatProvider formatProvider)
    {   
        string[] split = format.Split (';');
        int n = (int)arg;
        int form = n == 1 ? 0 : 1;  

        return n.ToString () + " " + split [form];
    }
}

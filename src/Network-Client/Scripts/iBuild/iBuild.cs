/*
 * Describes build settings: per-language BuildData components, a settings asset and AutoBuild
 * entries. BuildHash flattens autoBuildList into autoBuildHash and HashToList rebuilds the list
 * from it, so both must keep the field order lang, isDevelopment, waitForUpdate, waitForBuild.
 * GetSetting copies an entry's choices onto a settings object, and GetData picks the BuildData for
 * buildLanguage.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildData : MonoBehaviour {
  public string simpleLocale;
  public string unitypackagePath;
  public string builtFileName;
  public string applicationNameSpace;
  public string applicationName;
  public string languageSymbol;
  public Font font;
}

[System.Serializable]
public class iBuildImportedLanguage {
  public BuildData EN;
  public BuildData ZH;
  public BuildData CN;
  public BuildData KO;
  public BuildData DE;
}

public class AutoBuild {
  public iBuildSetting.BuildLanguage lang;
  public bool isDevelopment;
  public bool waitForUpdate = true;
  public bool waitForBuild = true;

  /// <summary>
  /// The autoBuild argument sets waitForBuild; waitForUpdate stays true unless set afterward, as
  /// HashToList does.
  /// </summary>
  public AutoBuild(iBuildSetting.BuildLanguage lang, bool isDevelopment, bool autoBuild) {
    this.lang = lang;
    this.isDevelopment = isDevelopment;
    this.waitForBuild = autoBuild;
  }

  /// <summary>
  /// Changes the passed object in place and returns that same object. Server, tutorial, restore and
  /// next patch are fixed, while debug console and development build follow isDevelopment.
  /// </summary>
  public iBuildSetting GetSetting(iBuildSetting setting) {
    setting.buildLanguage = lang;
    setting.buildServer = iBuildSetting.BuildServer.PRODUCTION;
    setting.isTutorial = true;
    setting.isRestore = true;
    setting.isDebugConsole = isDevelopment;
    setting.isDevelopmentBuild = isDevelopment;
    setting.isNextPatch = false;
    return setting;
  }
}

public class iBuildSetting : ScriptableObject {
  public enum BuildLanguage {
    LANG_EN = 1,
    LANG_ZH = 2,
    LANG_CN = 3,
    LANG_KO = 4,
    LANG_DE = 5,
  };

  public enum BuildServer {
    DEVELOPMENT = 1,
    PRODUCTION = 2
  };

  public List<AutoBuild> autoBuildList = new List<AutoBuild>();
  public AutoBuild autoBuild;
  public string autoBuildHash = string.Empty;
  
  public BuildLanguage buildLanguage = BuildLanguage.LANG_EN;
  public BuildServer buildServer = BuildServer.DEVELOPMENT;
  
  public Boot_Prefab_Library bootloader;
  
  public int applicationRevision = 0;
  public double applicationVersion = 0;
  public int applicationVersionCode = 0;
  public int applicationHashVersion = 0;
  
  public string fileDescription = string.Empty;
  public Texture2D applicationIcon;

  public iBuildImportedLanguage importedLanguage;
  
  public bool isDevelopmentBuild;
  public bool isDebugConsole;
  public bool isTutorial = false;
  public bool isRestore = false;
  public bool isNextPatch = false;
  
  public string keyPass;
  public string keyAliasPass;

  /// <summary>
  /// Example: an English development entry with both waits true gives 1|1|1|1, and adding a
  /// non-development Korean entry with only waitForUpdate set gives 1|1|1|1,4|0|1|0.
  /// </summary>
  public void BuildHash() {
    string autoBuildHash = string.Empty;
    List<string> buildString = new List<string>();
    
    foreach(AutoBuild ab in autoBuildList) {
      buildString.Add((int)ab.lang + "|" + (ab.isDevelopment?1:0) + "|" + (ab.waitForUpdate?1:0) + "|" +(ab.waitForBuild?1:0));
    }
    
    if(buildString.Count > 0) {
      autoBuildHash = string.Join(",", buildString.ToArray());
    } else {
      autoBuildHash = string.Empty;
    }
    this.autoBuildHash = autoBuildHash;
  }

  /// <summary>
  /// An empty hash gives an empty list. Each entry needs four '|' fields with a parseable integer
  /// first, or indexing or int.Parse throws, and only an exact "1" reads as true.
  /// </summary>
  public void HashToList() {
    autoBuildList = new List<AutoBuild>();

    if(autoBuildHash != string.Empty) {
      string[] hashList = autoBuildHash.Split(',');
      for(int i=0;i<hashList.Length;i++) {
        string[] value = hashList[i].Split('|');
        AutoBuild ab = new AutoBuild((BuildLanguage) int.Parse(value[0]), value[1] == "1" ? true : false, value[3] == "1" ? true : false);
        ab.waitForUpdate = value[2] == "1" ? true : false;
        autoBuildList.Add(ab);
      }
    }
  }

  /// <summary>
  /// Any other value, such as one cast from an unlisted integer in HashToList, falls back to the
  /// English data.
  /// </summary>
  public BuildData GetData() {
    switch (buildLanguage){
      case BuildLanguage.LANG_EN: return importedLanguage.EN;
      case BuildLanguage.LANG_ZH: return importedLanguage.ZH;
      case BuildLanguage.LANG_CN: return importedLanguage.CN;
      case BuildLanguage.LANG_KO: return importedLanguage.KO;
      case BuildLanguage.LANG_DE: return importedLanguage.DE;
    }
    return importedLanguage.EN;
  }
}

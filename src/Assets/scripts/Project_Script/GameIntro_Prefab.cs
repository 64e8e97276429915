/*
 * Fills an intro panel's title and content text meshes from two strings, both in the NORMAL_WHITE
 * style with preset scale turned off.
 */
using UnityEngine;

public class GameIntro_Prefab : ContainerObject
{
    public tk2dTextMesh title_TM;
    public tk2dTextMesh content_TM;
    public DialogButton_Prefab backBtn;

    public void SetUp(string in_title, string in_content)
    {
        title_TM.SetUpTextMesh(in_title, TextType.NORMAL_WHITE, false, 0, 0);
        content_TM.SetUpTextMesh(in_content, TextType.NORMAL_WHITE, false, 0, 0);
    }
}

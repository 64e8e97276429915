// The text styles of the game's tk2d text meshes (their colour and preset scale are set on the TextMeshController).
public enum TextType
{
    NORMAL_WHITE,
    TYPE_TEAM_ATTACK_ATTRIBUTE,
    SOCIAL_CHAT
}

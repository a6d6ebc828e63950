/*
 * Declares byte flags for auto-translation and the kinds of content a term can hold.
 */
namespace I2.Loc
{
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal   = 0x01,
        AutoTranslated_Touch    = 0x02,
        AutoTranslated_All      = 0xFF,
    }
    public enum eTermType
    {
        Text, Font, Texture, AudioClip, GameObject, Sprite, Material, Object
    }
}

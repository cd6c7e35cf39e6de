/*
 * Loads the fonts under UI/fonts once, makes each font's texture rebuild refresh all UILabel text,
 * and finds fonts by name; Init must run before GetFont.
 */
using UnityEngine;

public class NewFont
{
    private static Font[] mFonts;

    public NewFont()
	{
    }

    public static void Init()
    {

        mFonts = Resources.LoadAll<Font>("UI/fonts");

        for (int i = 0; i < mFonts.Length; i++)
        {
            mFonts[i].textureRebuildCallback = delegate
            {
                Debug.Log("------------------>FontTextureRebuildCallback");
                UILabel.OnFontTextureChanged();
                for (int j = 0; j < UILabel.mList.size; j++)
                {
                    UILabel item = UILabel.mList[j];
                    string text = item.text;
                    // Clearing then restoring makes each assignment a change of value, so the
                    // label text is set again.
                    item.text = string.Empty;
                    item.text = text;
                }
            };
        }
    }
    public static Font GetFont(string name)
    {
        for (int i = 0; i < mFonts.Length; i++)
        {
            if (mFonts[i].name == name)
            {
                return mFonts[i];
            }
        }
        // No name matched; with duplicate names, the first loaded font wins.
        return null;
    }
}

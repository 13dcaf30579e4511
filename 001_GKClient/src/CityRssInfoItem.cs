/*
 * Shows one building row in the resource income list: a level label, an output label and an icon
 * texture. initUI binds the three widgets by child name when they were not assigned, and
 * CityRssInfoList calls initData on each row with the building's level, its formatted hourly
 * income and its picture path.
 */
using UnityEngine;
using SELSAVIO.I18N;

public class CityRssInfoItem : ViewListItem
{
    public static string TypeName = "CityRssInfoItem";

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public UITexture _ico;
    public UILabel level;
    public UILabel output;

    public override void initUI()
    {
        // Each widget is looked up only while its field is still unassigned, so inspector
        // assignments take priority; a missing child or component is logged and leaves the field
        // null.
        if (_ico == null)
        {
            Transform tf = transform.Find("ico");
            if (tf != null)
            {
                _ico = tf.GetComponent(typeof(UITexture)) as UITexture;
            }
            if (tf == null || _ico == null)
            {
                Debug.LogError("-----Can't find child 'ico' in CityRssInfoItem!");
            }
        }

        if (level == null)
        {
            Transform tf = transform.Find("level");
            if (tf != null)
            {
                level = tf.GetComponent(typeof(UILabel)) as UILabel;
            }
            if (tf == null || level == null)
            {
                Debug.LogError("-----Can't find child 'level' in CityRssInfoItem!");
            }
        }

        if (output == null)
        {
            Transform tf = transform.Find("output");
            if (tf != null)
            {
                output = tf.GetComponent(typeof(UILabel)) as UILabel;
            }
            if (tf == null || output == null)
            {
                Debug.LogError("-----Can't find child 'output' in CityRssInfoItem!");
            }
        }

        transform.Reset();
    }

    public void initData(int level, string output, string ico)
    {
        // The formatted level number follows the localized "common.level" text and one space.
        this.level.text = "common.level".T() + " " + level.FormatWithComma();
        this.output.text = output;
        // Resources.Load returns null when nothing exists at the path, which leaves the icon
        // without a texture.
        this._ico.mainTexture = Resources.Load<Texture2D>(ico);
    }

}

/*
 * Shows short on-screen notices and alerts whose text comes from localization keys. ParseToaster
 * and ParseAlert first turn each argument into display text. ParseValue does this by the
 * argument's name: ids for buildings, items, skills and research become localized names, and any
 * other value becomes a string. The notice's icon comes from the second dot-separated part of the
 * key. ShowToaster sends the notice with its sound only after the player has finished FTE.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class ToasterProxy : Proxy
{
    public new const string NAME = "ToasterProxy";
    public ToasterProxy()
        : base(NAME)
    {

    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {

    }

    public static ToasterProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as ToasterProxy;
        }
    }

    public void ShowToaster(string msg, string icon = "common_tanhao", float delayTime = 0.0f)
    {
        // Before FTE is complete the notice is dropped without sound.
        if (PlayerProxy.Instance.FTEComplete) {
			// The payload is the message followed by the icon name, plus the delay before showing.
			SendNotification(new ToasterNotification("SHOW_TOASTER", new string[] { msg, icon }, delayTime));
			SoundManager.Instance.PlaySound("toaster",null,0,false);
		}
    }

    public void ParseToaster(string key, Dictionary<string, object> args)
    {
        Dictionary<string,object> parsedArgs = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> entry in args)
        {
            parsedArgs.Add(entry.Key, ParseValue(entry.Key, entry.Value));
        }
        // Keys with fewer than two dot-separated parts are ignored, because ParseIcon reads the
        // second part.
        if (!string.IsNullOrEmpty(key) && key.Split('.').Length >= 2)
        {
            this.ShowToaster(key.T(parsedArgs), this.ParseIcon(key));
        }
    }

    public void ParseAlert(string key, Dictionary<string, object> args)
    {
        Dictionary<string,object> parsedArgs = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> entry in args)
        {
            parsedArgs.Add(entry.Key, ParseValue(entry.Key, entry.Value));
        }
        if (!string.IsNullOrEmpty(key) && key.Split('.').Length >= 2)
        {
            // Same argument parsing as ParseToaster, but shown as a notice-level alert with no
            // title and no icon lookup.
            GKAlert.Show(key.T(parsedArgs), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2);
        }
    }

    /// <summary>
    /// Chosen by substring of the argument name, in this order; for example "skill_id" with value
    /// 101 looks up skillGDS["101"] and returns its localized NAME.
    /// </summary>
    private object ParseValue(string keys, object values)
    {
        if (keys.Contains("building_id"))
        {
            // The value is unboxed as int, so building and item ids must arrive as boxed ints.
            string building_id = GDSManager.Instance.FindBuildingType((int)values);
            return ("building." + building_id + ".name").T();
        }
        else if (keys.Contains("item_id"))
        {
            return ItemProxy.Instance.getGdsItemVO((int)values).name;
        }
        else if (keys.Contains("skill_id"))
        {
            string skillId = System.Convert.ToString(values);
            if (GDSManager.Instance.skillGDS.ContainsKey(skillId))
            {
                string key = GDSManager.Instance.skillGDS[skillId].NAME;
                return key.T();
            }
        }
        else if (keys.Contains("tech_id"))
        {
            string techId = System.Convert.ToString(values);
            if (GDSManager.Instance.researchGDS.ContainsKey(techId))
            {
                string key = GDSManager.Instance.researchGDS[techId].NAME;
                return key.T();
            }
        }
        else
        {
            return System.Convert.ToString(values);
        }
        // Reached only for skill or tech ids missing from their tables, which then show as empty
        // text.
        return string.Empty;
    }
    public string ParseIcon(string values)
    {
        // For example "toaster.research.done" yields "research" and the icon "ico_research";
        // "item" and any unlisted part fall through to the default icon.
        switch(values.Split('.')[1])
		{
		case "item":
			break;
		case "reinforce":
			return "ico_reinforce";
		case "quest":
			return "ico_quest";
		case "research":
			return "ico_research";
		case "train":
			return "ico_train";
		case "war":
			return "ico_rally_attack";
		case "hospital":
			return "ico_hospital_arabic";
		case "scout":
			return "ico_scout";
		case "market":
			return "ico_resourcehelp";
		case "alliancehelp":
			return "common_help";
		case "drop":
			return "ico_drop_item";
		case "allianceresearch":
			return "ico_alliance_research";
		}
		return "common_tanhao";
    }
}

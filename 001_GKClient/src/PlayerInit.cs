using System;

public class PlayerInit
{
    public PlayerInit()
    {
    }

    public static int TRAINING_VOLUME
    {
        get
        {
            // Read from game config on every access. It falls back to 10 when the key is missing,
            // and Convert.ToInt32 throws on a non-numeric value.
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(101008))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[101008]);
            }
            else
                return 10;

        }
    }
}

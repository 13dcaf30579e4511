/*
 * Reads the training volume from the game config.
 */
using System;

public class PlayerInit
{
    public PlayerInit()
    {
    }

    /// <summary>
    /// Converts the TRINING_VOLUME config entry to an int, or returns 10 when the key is absent.
    /// </summary>
    public static int TRAINING_VOLUME
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.TRINING_VOLUME))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.TRINING_VOLUME]);
            }
            else
                return 10;

        }
    }
}

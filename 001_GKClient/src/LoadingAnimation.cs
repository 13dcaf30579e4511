/*
 * At start, each assigned mesh renderer's object name is parsed into TEXTURE_INDEX, and that row
 * of TEXTURES_POS sets the material's texture scale and offset, so each renderer shows one region
 * of its texture. Then, every 0.03 seconds, the next renderer's FlagFloat, if it has one, is
 * released by clearing isStop. The flags start moving one by one in array order, and the repeat
 * stops after the last one.
 */
using System;
using UnityEngine;


public class LoadingAnimation : MonoBehaviour
{
    private int index;

    public MeshRenderer[] meshRenderers;

    /// <summary>
    /// Each row holds scale x, scale y, offset x, offset y, and the row number is the TEXTURE_INDEX
    /// value of the object name.
    /// </summary>
    private readonly float[][] TEXTURES_POS = new float[][]
    {
        new float[]{0.23828f,0.53223f,0.76074f,0},
        new float[]{0.03906f,0.16602f,0.68750f,0},
        new float[]{0.02637f,0.13378f,0.72656f,0},

        new float[]{0.11133f,0.94238f,0.00000f,0},
        new float[]{0.05370f,0.75586f,0.11230f,0},
        new float[]{0.10840f,0.87793f,0.16600f,0},
        new float[]{0.12012f,1.00000f,0.27441f,0},
        new float[]{0.07129f,0.69238f,0.39453f,0},
        new float[]{0.05273f,0.49512f,0.46582f,0},
        new float[]{0.04980f,0.66602f,0.51855f,0},
        new float[]{0.06836f,0.90918f,0.56836f,0},
        new float[]{0.05078f,0.79883f,0.63672f,0},

        new float[]{0.06055f,0.09750f,0.68750f,0.16699f},
        new float[]{0.17090f,0.16895f,0.39453f,0.69336f}
    };
	public void Start () 
	{
		foreach (var item in meshRenderers)
		{
			// Enum.Parse throws an ArgumentException when the object name matches no member, so
			// every renderer's GameObject must carry one of the enum names exactly.
			int count = (int)Enum.Parse(typeof(TEXTURE_INDEX),item.gameObject.name);
			item.material.mainTextureOffset = new Vector2(TEXTURES_POS[count][2],TEXTURES_POS[count][3]);
			item.material.mainTextureScale = new Vector2(TEXTURES_POS[count][0],TEXTURES_POS[count][1]);
        }

        InvokeRepeating("playFlagAnimation",0.03f,0.03f);
    }

    public void playFlagAnimation()
    {
        FlagFloat flag = meshRenderers[index].GetComponent<FlagFloat>();
        if (flag != null)
            flag.isStop = false;

        index++;

        // With 14 renderers the last flag is released on the 14th call, about 0.42 seconds after
        // Start, and the repeating invoke is then cancelled.
        if (index >= meshRenderers.Length)
        {
            CancelInvoke();
        }
    }

    #region -------- 枚举 --------

    enum TEXTURE_INDEX
    {
        red_cloak = 0,
        red_tape1 = 1,
        red_tape2 = 2,
        war_flag1 = 3,
        war_flag2 = 4,
        war_flag3 = 5,
        war_flag4 = 6,
        war_flag5 = 7,
        war_flag6 = 8,
        war_flag7 = 9,
        war_flag8 = 10,
        war_flag9 = 11,
        hero_hair = 12,
        sword_glow =  13
    }

    #endregion
}

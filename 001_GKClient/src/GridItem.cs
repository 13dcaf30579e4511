/*
 * Base cell for item grids. It finds an "ico" UITexture, under body when body is set and otherwise
 * under itself, plus a "desc" child whose "text" UILabel acts as a tooltip. initUI must run before
 * setIco, isDescShowed or showDesc, because those use the references it caches. onItemDesc toggles
 * between the tooltip and the body frame.
 */
using UnityEngine;

public class GridItem : MonoBehaviour {
    public GameObject body; // 底框

    public virtual void initUI(Transform parent)
    {
        // The lookups run only while the cached references are empty, so initUI can be called
        // repeatedly.
        if (_ico == null)
        {
            // 初始化物品 Sprite
            Transform trans;
            if (body != null) {
                trans = body.transform.Find("ico");
            } else {
                trans = transform.Find("ico");
            }
            if (trans != null)
            {
                _ico = (UITexture)trans.GetComponent(typeof(UITexture));
            }
            // One error is logged whether the child or its UITexture is missing.
            if (trans == null || _ico == null)
            {
                Debug.LogError("-----Can't find child 'ico' in PlayerItem!");
            }
        }

        if (desc == null)
        {
            // 初始化物品描述
            desc = transform.Find("desc");
            if (desc != null)
            {
                Transform trans = desc.transform.Find("text");
                if (trans != null)
                {
                    descText = (UILabel)trans.GetComponent(typeof(UILabel));
                }
                // The tooltip starts hidden, so isDescShowed is false until showDesc runs.
                desc.gameObject.SetActive(false);
            }
        }
    }

    private int _id;
    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }

    // 显示 Item 图标
    protected UITexture _ico;

    // 显示描述信息的父节点
    protected Transform desc;

    // 显示描述信息的Label
    protected UILabel descText;

    public void setIco(Texture2D mainTexture)
    {
        _ico.mainTexture = mainTexture;
    }

    // 是否显示tips
    public bool isDescShowed()
    {
        return desc.gameObject.activeSelf;
    }

    // 显示tips
    public virtual void showDesc()
    {
        desc.gameObject.SetActive(true);
        // The text is fetched from ItemProxy by Id on every show, so Id must be set beforehand.
        descText.text = ItemProxy.Instance.getItemDesc(Id);
        if (body != null) {
            body.SetActive(false);
        }
    }

    // 隐藏tips
    private void hideDesc()
    {
        desc.gameObject.SetActive(false);
        if (body != null) {
            body.SetActive(true);
        }
    }

    // 点击物品图片
    // 显示简单的tips
    public virtual void onItemDesc()
    {
        // A cell without a "desc" child ignores clicks.
        if (desc == null)
        {
            return;
        }

        if (isDescShowed())
        {
            hideDesc();
        }
        else
        {
            showDesc();
        }
    }
}

/*
 * Drives one buff cell inside a buff grid row. initUI finds the name label under the root, and the
 * percent slider under body along with its time label and blue_time sprite, logging an error when
 * a lookup fails; it then parents and resets the transform. setData fills the cell from a
 * GKClient.BuffVO, keying it by the mix type that BuffProxy derives from the sub type, and hides
 * the progress bar. The list view shows the bar and pushes values through setPercent, and while
 * the bar is active Update animates the blue_time fill every frame. A click either handles an open
 * description or sends clickItem up the hierarchy.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

public class BuffItem : GridItem {
    private UILabel name;
    private UISlider percent;
    private UILabel time;
    private UISprite blueTime;
    /// <summary>
    /// Item id taken from the buff data; showDesc casts it to int to look up the description text.
    /// </summary>
    private long itemID; 

    /// <summary>
    /// Fill currently shown on the blue_time sprite; it grows by 0.025 each animated frame and
    /// drops by one after passing 1.02.
    /// </summary>
    private float fillAmount = 0;
    /// <summary>
    /// Flips on every wrap of fillAmount, so the sprite alternates its fill direction between
    /// cycles.
    /// </summary>
    private bool invertFill = false;
	
	public BuffItem () {}
	
	//初始化UI
	public override void initUI(Transform parent) {
        base.initUI(parent);
        // Each lookup runs only while its reference is still null, so a reused cell skips the Find
        // work on later initUI calls.
        if (name == null) {
            Transform t = transform.Find("name");
            if (t != null) {
                name = (UILabel) t.GetComponent(typeof(UILabel));
            }
            if (t == null || name == null) {
                Debug.LogError("-----Can't find child 'name' in BuffItem!");
            }
        }
        if (percent == null) {
            Transform t = body.transform.Find("percent");
            if (t != null) {
                percent = (UISlider) t.GetComponent(typeof(UISlider));
                // Hidden right away so a new cell shows no progress until a worker update arrives.
                hidePercent();

                Transform child = t.Find("time");
                if (child != null) {
                    time = (UILabel)child.GetComponent(typeof(UILabel));
                }
                child = t.Find("blue_time");
                if (child != null) {
                    blueTime = child.GetComponent<UISprite>();
                }
                if (child == null || time == null) {
                    Debug.LogError("-----Can't find child 'time' in BuffItem!");
                }
            }
            if (t == null || percent == null) {
                Debug.LogError("-----Can't find child 'percent' in BuffItem!");
            }
        }
        
        transform.parent = parent;
        transform.Reset();
	}

    /// <summary>
    /// The object name becomes the sub type, but Id becomes the mix type, so several sub types can
    /// map to one Id. BuffListGridItem keys its cells by this Id, and the list view finds cells by
    /// it for progress updates.
    /// </summary>
    public void setData(Transform parent, GKClientVO clientVO) {
        gameObject.SetActive(true);
        transform.parent = parent;
        GKClient.BuffVO buffVO = (GKClient.BuffVO) clientVO;
        gameObject.name = buffVO.subType.ToString();
        Id = BuffProxy.Instance.getMixType(buffVO.subType);
        itemID = buffVO.itemId;
        // Loads the icon synchronously from Resources, under Textures/buff/ followed by the buff
        // key of the mix type.
        setIco(Resources.Load<Texture2D>("Textures/buff/" + BuffProxy.Instance.getBuffKey(Id))); // 设置图片
        setName(BuffProxy.Instance.getBuffName(Id));
        // A recycled cell may still show an old bar, so the bar is hidden on every refill.
        hidePercent();
    }

    public void setName(string name) {
        this.name.text = name;
    }

    /// <summary>
    /// Writes the fraction straight to the slider, and formats the remaining time with
    /// Formatter.FormatTime.
    /// </summary>
    public void setPercent(float percent, int lefttime) {
        this.percent.value = percent;
        this.time.text = Formatter.FormatTime(lefttime, false);
    }

    /// <summary>
    /// Unity calls this every frame, but the sprite animates only while the percent slider is
    /// active.
    /// </summary>
    public void Update() {
        if (isPercent()) {
            updateBlueTime();
        }
    }

    public void showPercent() {
        if (isPercent()) {
            return;
        }
        percent.gameObject.SetActive(true);
    }

    public void hidePercent() {
        if (!isPercent()) {
            return;
        }
        percent.gameObject.SetActive(false);
    }

    public bool isPercent() {
        return percent.gameObject.activeSelf;
    }

    /// <summary>
    /// The fill is applied before it is advanced. Starting from 0, the sprite shows 0, 0.025 and so
    /// on up to 1.0; on the 41st step the value reaches 1.025, which passes 1.02. It then wraps to
    /// about 0.025 and the invert flag flips, so each cycle takes about 40 frames.
    /// </summary>
    protected void updateBlueTime() {
        blueTime.fillAmount = fillAmount;
        fillAmount += 0.025f;
        if (fillAmount > 1.02) {
            fillAmount -= 1;
            invertFill =! invertFill;
            blueTime.invert = invertFill;
        }
    }

    /// <summary>
    /// When a description is open the click goes to onItemDesc; otherwise the mix type is sent as
    /// clickItem to BuffItemListView.
    /// </summary>
    public void onItemClick() {
        if (isDescShowed()) {
            onItemDesc();
        } else {
            SendMessageUpwards("clickItem", Id.ToString());
        }
    }

    public override void showDesc() {
        base.showDesc();
        // Replaces the base description with the item description looked up by itemID.
        descText.text = ItemProxy.Instance.getItemDesc((int) itemID);
    }
}

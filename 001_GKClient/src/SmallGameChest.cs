/*
 * One chest cell of the small game, drawn either closed or opened. initData records the resting
 * position and a small random jitter, then shows the chest closed. setData switches between
 * closed, showing the gift monster icon with everything else hidden, and open. An open chest shows
 * an item icon with count, quality background and collected marker, or a bomb when itemID is -1.
 * Icons load 0.05 s after setData through Invoke, and loadTexture skips a path equal to the last
 * one. While closed in mode 0, Update wobbles the chest around its resting position.
 */
using UnityEngine;
using System;
using GKClient;
using Random = UnityEngine.Random;


public class SmallGameChest : ViewListItem {
    public UITexture ico; // 图标
    public GameObject cross; // 没有打开的按钮交错线
    public UILabel lblNumber; // 描述
    public GameObject goFrame;
    public GameObject goNumber; // 描述
    public GameObject goBomb; // 炸弹
    public GameObject goSelect;
	public UITexture quality;
    private int index;
    private int number;
    private int mode;
    private bool isOpen;
    private bool isCollected;
    public int itemID { get; set; }


    private string icoPath; //记录上次加载的路径，如果一直则不加载
    private Vector3 resPos; // 位置
    private float time;
    private float random; // 减慢变化速度
    public static string TypeName = "SmallGameChest";
    public override string Type { get { return TypeName; } }

    public void initData(int index, int mode)
    {
        setData(index, 0, 0, mode, false, false);
        gameObject.name = index.ToString();
        // resPos must be taken here, because every open setData snaps the chest back to it.
        resPos = transform.localPosition;
        // The jitter lies between -0.005 and 0.005 and gives each chest a slightly different
        // wobble in Update.
        random = (UnityEngine.Random.value - 0.5f) * 0.01f;
    }

    public void setData(int index, int itemID, int number, int mode, bool isOpen, bool isCollected) {
        this.index = index;
        this.itemID = itemID;
        this.number = number;
        this.mode = mode;
        this.isOpen = isOpen;
        this.isCollected = isCollected; //打开状态根据isCollected 确定cross是否显示
        if (isOpen) {
            // The icon loads 0.05 s later and reads itemID at that time, so a second setData
            // within that delay decides which item is shown.
            Invoke("loadItemTexture", 0.05f);
            if (itemID == -1) {  //如果id为-1那就是炸弹
                goFrame.SetActive(false);
                goNumber.SetActive(false);
                goBomb.SetActive(true);
                if (goSelect != null)
                    goSelect.SetActive(false);
				quality.gameObject.SetActive(false);
            }
            else {
                goFrame.SetActive(true);
                goNumber.SetActive(number>0);
                goBomb.SetActive(false);
                if (number > 0) {
                    lblNumber.text = number.ToString();
                    // The count background is sized to the label plus padding, 26 at font size 20
                    // and otherwise 24; e.g. a 30-wide label at size 20 gives 56.
                    int width = lblNumber.width + (lblNumber.fontSize == 20 ? 26 : 24);
                    goNumber.transform.Find("bg").GetComponent<UISprite>().width = width;
                    if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
                        lblNumber.transform.localScale = new Vector3(1,1,1);
                    }
                }
                if (goSelect != null)
                    goSelect.SetActive(isCollected);

				// This lookup by item ID only tests whether a quality background exists; the
				// texture shown is loaded again from an ItemVO that carries the count.
				Texture2D tex = ItemProxy.Instance.loadIcoBGTexture (itemID);
				if (tex == null) {
					this.quality.gameObject.SetActive (false);
				} else {
					this.quality.gameObject.SetActive (true);
					ItemVO itemVo = new ItemVO (itemID, number);
					this.quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture (itemVo);
					this.quality.color = Utils.getQualityColor(itemVo.quality);
				}
            }
            cross.SetActive(!isCollected);
            // Resets the scale and position that Update's wobble changed while the chest was
            // closed.
            transform.localScale = Vector3.one;
            transform.localPosition = resPos;
        }
        else {
            Invoke("loadGiftMonsterTexture", 0.05f);
            cross.SetActive(false);
            goNumber.SetActive(false);
            goFrame.SetActive(false);
            goBomb.SetActive(false);
            if (goSelect != null)
                goSelect.SetActive(false);

			this.quality.gameObject.SetActive (false);
        }
    }

    public void OnClickSmallGameChest() {
        // Opened chests ignore clicks, and closed ones send their index to a ClickSmallGameChest
        // receiver up the hierarchy.
        if (isOpen)
            return;
        SendMessageUpwards("ClickSmallGameChest", index);
    }

    protected void loadGiftMonsterTexture() {
        loadTexture("Textures/Item/gift_monster",false);
    }

    protected void loadItemTexture() {
        loadTexture(itemID.ToString(),true);
    }

    private void loadTexture(string path,bool isItem) {
        // The gift path and an item ID string never match, so switching between closed and open
        // always reloads the icon.
        if (icoPath != path) {
            if (isItem) {
                // Item paths are item ID strings, so they parse back to ints here.
                int type = Convert.ToInt32(path);
                if (type == -1) { // 如果id是-1，那就是炸弹
                    ico.mainTexture = null;
                }
                else {
                    string iconName = ItemProxy.Instance.getItemIconName(Convert.ToInt32(path));
                    if (!string.IsNullOrEmpty(iconName))
                        ItemProxy.Instance.loadItemIconTexture2D(ItemProxy.Instance.getItemIconPath(iconName), (Texture2D receive) => {
                            this.ico.mainTexture = receive;
                        }, gameObject);
                }
            }
            else { // 如果是显示有关怪物的话
                ItemProxy.Instance.loadItemIconTexture2D(path, obj=> ico.mainTexture = obj,gameObject);
            }
            icoPath = path;
            // Arabic builds mirror the icon horizontally, the same negative x that playAnimation
            // keeps.
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
                ico.transform.localScale = new Vector3(-1,1,1);
            }
        }
    }

    public void disableButton() {
        Utils.disabledButton(GetComponent<UIButton>());
    }

    public void enableButton() {
        Utils.enabledButton(GetComponent<UIButton>());
    }

    public void playAnimation() {
        TweenScale tweener = ico.transform.GetComponent<TweenScale>();
        if (tweener != null) {
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
                // In Arabic builds positive x scales are flipped to negative so the pop tween
                // keeps the icon mirrored.
                if (tweener.from.x > 0) {
                    tweener.from = new Vector3(-0.3f,0.3f,1);
                }
                if (tweener.to.x > 0) {
                    tweener.to = new Vector3(-1,1,1);
                }
            }
            // Restarts from the beginning with a fixed 0.2 s duration on each call.
            tweener.ResetToBeginning();
            tweener.duration = 0.2f;
            tweener.Play();
        }
    }

    // 如果是关闭状态怪物的话会做动画
    public void Update() {
        if (mode != 0)
            return;
        if (!isOpen) {
            // factor goes back and forth between 0 and 0.06 as time grows by 0.002 per frame, a
            // full cycle of 60 frames. The x offset therefore swings from -1.5 to +1.5 around
            // resPos plus jitter; e.g. factor 0.03 gives offset 0 before jitter.
            float factor = Mathf.PingPong(time, 0.06f);
            Vector3 pos = transform.localPosition;
            pos.x = resPos.x + (factor * 50) - 1.5f + random * 10;
            transform.localPosition = pos;

            Vector3 scale = transform.localScale;
            // At the peak the height stretches by 4.8% and the width by 1.2%, plus the jitter.
            scale.y = 1 + (factor * 0.8f) + random;
            scale.x = 1 + (factor * 0.2f) + random;
            transform.localScale = scale;

            time += 0.002f;
        }
    }

    public void OnDestroy() {
        // Stops pending icon loads scheduled by setData.
        CancelInvoke();
    }
}

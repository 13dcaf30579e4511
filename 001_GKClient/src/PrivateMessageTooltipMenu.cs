/*
 * Pop-up copy and block menu for one chat line or private message. Init stores the message as
 * either a ChatVO or a PrivateContent and remembers the original parent. Show moves the menu under
 * the enclosing ChatNavigation or PrivateTemplate, freezes the parent scroll view and announces
 * itself upward so a handler can set IsSenderBlocked. Hide puts the menu back and unfreezes
 * scrolling. Copy and block then act on whichever kind of message was stored.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
public class PrivateMessageTooltipMenu : MonoBehaviour
{
		public UIButton CopyButton;
		public UILabel copyLabel;
		public UIButton BlockButton;
		public UILabel blockLabel;
	public GameObject trigger;

		private Transform messageContainer;
		private bool isSenderBlocked = false;
		private GKView.ChatVO chatMessage;
		private PrivateContent message;
	void Awake () {
		copyLabel.text = "common.copy".T();
		blockLabel.text = "common.block".T();
	}
		public void Init (object message)
		{
				// A ChatVO sets only chatMessage; anything else goes to message. Later methods
				// take the private path whenever ChatMessage is null.
				if(message is GKView.ChatVO)
						chatMessage = message as GKView.ChatVO;
				else
						this.message = message as PrivateContent;
				messageContainer = transform.parent;
				Hide ();
		}

		protected virtual void Update ()
		{
				// A press anywhere but the trigger or the two buttons closes the menu; presses on
				// those three are left alone.
				if (Input.GetMouseButtonDown (0) && UICamera.hoveredObject != (trigger.gameObject) && UICamera.hoveredObject != CopyButton.gameObject && UICamera.hoveredObject != BlockButton.gameObject) {
						Hide ();
				}
		}

		public void Show ()
		{
				// No menu opens while the list is being dragged.
				if (null != ScrollView && ScrollView.isDragging) {
						return;
				}
				SetScrollViewEnabled (false);

				if (ChatMessage != null)
						AttachToContainer (GetComponentInParent<ChatNavigation> ().transform);
				else
						AttachToContainer (GetComponentInParent<PrivateTemplate> ().transform);
				gameObject.SetActive (true);
				if(ChatMessage != null)
						SendMessageUpwards ("ShowChatCellTooltipMenuMessage", this);
				else
						SendMessageUpwards ("ShowPrivateMessageTooltipMenuMessage", this);
		}

		private void Hide ()
		{
				AttachToContainer (messageContainer);
				gameObject.SetActive (false);
				SetScrollViewEnabled (true);
		}

		private void AttachToContainer (Transform container)
		{
				// Keeps the world position across reparenting, so the menu does not jump when it
				// moves between containers.
				Vector3 originalGlobalPosition = transform.position;
				transform.parent = container;
				transform.position = originalGlobalPosition;
		}

		private void SetScrollViewEnabled (bool isEnabled)
		{
				if (null != ScrollView) {
						ScrollView.enabled = isEnabled;
				}
		}

		private UIScrollView ScrollView {
				get { return GetComponentInParent<UIScrollView>(); }
		}

		public bool IsSenderBlocked {
				get { return isSenderBlocked; }
				set {
						isSenderBlocked = value;
						// The button label follows the flag, so a blocked sender is offered
						// unblock.
						blockLabel.text = (isSenderBlocked ? "common.unblock".T () : "common.block".T ());
				}
		}

		public void OnClickCopy ()
		{
				if(ChatMessage != null)
						ClipboardManager.CopyToClipboard (ChatMessage.chatMSG);
				else
				ClipboardManager.CopyToClipboard (message.ContentDetails);
				Hide ();
		}

		public void OnClicBlock ()
		{
				// Block requests go up the hierarchy as a message; this menu never changes any
				// block list itself.
				if(ChatMessage != null)
					SendMessageUpwards ("ChatCellBlockMessage", ChatMessage);
				else
						SendMessageUpwards ("PrivateMessageBlockMessage", message);
				Hide ();
		}

		public GKView.ChatVO ChatMessage {
				get { return this.chatMessage; }
		}

		public PrivateContent Message {
				get { return this.message; }
		}
}

/*
 * List row naming one way to get equipment material, with a goto button. initUI sizes the button
 * and its collider around the localized label, initData picks the text from a type of 0 to 3, and
 * a click sends that type up the hierarchy as clickGotoButton.
 */
using System;
using UnityEngine;
using SELSAVIO.I18N;

public class EquipMaterialGetItem: ViewListItem {

	public UILabel lblText;
	public UILabel lblGoto;
	public UISprite spGoto;

	private int type;

	public static string TypeName = "EquipMaterialGetItem";

	public override string Type {
		get { return TypeName; }
	}

	public override void initUI()
	{
		this.lblGoto.text = I18n.T("common.goto");
		// The button is 42 wider than its label; the collider takes that width and is centred at
		// minus half of it, so it extends left of the pivot.
		spGoto.width = this.lblGoto.width + 42;
		BoxCollider box = spGoto.GetComponent<BoxCollider>();
		Vector3 size = box.size;
		size.x = spGoto.width;
		box.size = size;
		Vector3 center = box.center;
		center.x = size.x * -0.5f;
		box.center = center;
		// The text gets the rest of an 800-wide row less 60; a 100-wide button leaves 640.
		lblText.width = 800 - spGoto.width - 60;
		transform.Reset ();
	}

	public void initData(int type)
	{
		this.type = type;
		// Types outside 0 to 3 leave the text as it was.
		switch(type)
		{
		case 0:
			lblText.text = I18n.T("common.get_material_from.store");
			break;
		case 1:
			lblText.text = I18n.T("common.get_material_from.attack_monster");
			break;
		case 2:
			lblText.text = I18n.T("common.get_material_from.resource");
			break;
		case 3:
			lblText.text = I18n.T("common.get_material_from.vip_quest");
			break;
		}
	}

	public void OnClickGoto()
	{
		this.SendMessageUpwards("clickGotoButton", this.type);
	}
}

/// <summary>
/// Plain data row for one VIP level: the VIPLVUP_COUNT to VIPLVUP_COUNT_END range and sixteen
/// numbered privilege slots. Each slot pairs a VIP_PRIVILEGE_n value with a VIP_PRIVILEGE_NUM_n
/// value. The slots are separate fields rather than an array, so code that walks them must name
/// each pair in turn.
/// </summary>
public class VIPServiceGDS
{
	public int VIP_LV;
	public int VIPLVUP_COUNT;
	public int VIPLVUP_COUNT_END;
	public int VIP_PRIVILEGE_1;
	public int VIP_PRIVILEGE_NUM_1;
	public int VIP_PRIVILEGE_2;
	public int VIP_PRIVILEGE_NUM_2;
	public int VIP_PRIVILEGE_3;
	public int VIP_PRIVILEGE_NUM_3;
	public int VIP_PRIVILEGE_4;
	public int VIP_PRIVILEGE_NUM_4;
	public int VIP_PRIVILEGE_5;
	public int VIP_PRIVILEGE_NUM_5;
	public int VIP_PRIVILEGE_6;
	public int VIP_PRIVILEGE_NUM_6;
	public int VIP_PRIVILEGE_7;
	public int VIP_PRIVILEGE_NUM_7;
	public int VIP_PRIVILEGE_8;
	public int VIP_PRIVILEGE_NUM_8;
	public int VIP_PRIVILEGE_9;
	public int VIP_PRIVILEGE_NUM_9;
	public int VIP_PRIVILEGE_10;
	public int VIP_PRIVILEGE_NUM_10;
	public int VIP_PRIVILEGE_11;
	public int VIP_PRIVILEGE_NUM_11;
	public int VIP_PRIVILEGE_12;
	public int VIP_PRIVILEGE_NUM_12;
	public int VIP_PRIVILEGE_13;
	public int VIP_PRIVILEGE_NUM_13;
	public int VIP_PRIVILEGE_14;
	public int VIP_PRIVILEGE_NUM_14;
	public int VIP_PRIVILEGE_15;
	public int VIP_PRIVILEGE_NUM_15;
	public int VIP_PRIVILEGE_16;
	public int VIP_PRIVILEGE_NUM_16;	
}

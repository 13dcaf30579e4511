using System.Globalization;

namespace GKClient
{
	/// <summary>
	/// An alliance badge: a border, a decoration and an icon, each chosen by its index and drawn
	/// from its own texture. The server holds it as the alliance's icon, six digits: two each for
	/// the icon, the decoration and the border ("010203" is icon 1, decoration 2, border 3).
	/// Two badges are equal when their three parts are.
	/// </summary>
	public class AllianceBadgeVO : GKClientVO
	{
		public int ico;
		public int deco;
		public int border;

		public AllianceBadgeVO ()
		{
		}

		/// <summary>
		/// A string that is not six digits leaves every part at 0.
		/// </summary>
		public AllianceBadgeVO (string icon)
		{
			int value;
			if (icon != null && icon.Length == 6 && int.TryParse (icon, NumberStyles.None, CultureInfo.InvariantCulture, out value))
			{
				SetValue (value / 10000, value / 100 % 100, value % 100);
			}
		}

		public void SetValue (int ico, int deco, int border)
		{
			this.ico = ico;
			this.deco = deco;
			this.border = border;
		}

		public string Encode ()
		{
			return ico.ToString ("00") + deco.ToString ("00") + border.ToString ("00");
		}

		public string Ico
		{
			get { return "Textures/Alliance/ico/alliance_ico_" + ico; }
		}

		public string Deco
		{
			get { return "Textures/Alliance/deco/alliance_deco_" + deco; }
		}

		public string Border
		{
			get { return "Textures/Alliance/border/alliance_border_" + border; }
		}

		public override bool Equals (object obj)
		{
			AllianceBadgeVO other = obj as AllianceBadgeVO;
			return !ReferenceEquals (other, null) && other.ico == ico && other.deco == deco && other.border == border;
		}

		public override int GetHashCode ()
		{
			return (ico * 100 + deco) * 100 + border;
		}

		public static bool operator == (AllianceBadgeVO a, AllianceBadgeVO b)
		{
			return ReferenceEquals (a, null) ? ReferenceEquals (b, null) : a.Equals (b);
		}

		public static bool operator != (AllianceBadgeVO a, AllianceBadgeVO b)
		{
			return !(a == b);
		}
	}
}

namespace GKClient
{
    /// <summary>
    /// An alliance badge: the numbers of its icon, decoration and border, which the server keeps as
    /// one string, "ico_deco_border" (Encode; a missing or unreadable part is 0). Ico, Deco and
    /// Border are the paths of the three textures under Resources. Two badges are equal when the
    /// three numbers are.
    /// </summary>
    public class AllianceBadgeVO : GKClientVO
    {
        public int ico;
        public int deco;
        public int border;

        public AllianceBadgeVO()
        {
        }

        public AllianceBadgeVO(string icon)
        {
            string[] parts = string.IsNullOrEmpty(icon) ? new string[0] : icon.Split('_');
            ico = parts.Length > 0 ? Parse(parts[0]) : 0;
            deco = parts.Length > 1 ? Parse(parts[1]) : 0;
            border = parts.Length > 2 ? Parse(parts[2]) : 0;
        }

        private static int Parse(string part)
        {
            int value;
            return int.TryParse(part, out value) ? value : 0;
        }

        public void SetValue(int ico, int deco, int border)
        {
            this.ico = ico;
            this.deco = deco;
            this.border = border;
        }

        public string Encode()
        {
            return ico + "_" + deco + "_" + border;
        }

        public string Ico { get { return "Textures/AllianceBadge/ico_" + ico; } }

        public string Deco { get { return "Textures/AllianceBadge/deco_" + deco; } }

        public string Border { get { return "Textures/AllianceBadge/border_" + border; } }

        public override bool Equals(object obj)
        {
            AllianceBadgeVO other = obj as AllianceBadgeVO;
            return !ReferenceEquals(other, null) && other.ico == ico && other.deco == deco && other.border == border;
        }

        public override int GetHashCode()
        {
            return (ico * 397 ^ deco) * 397 ^ border;
        }

        public static bool operator ==(AllianceBadgeVO a, AllianceBadgeVO b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(AllianceBadgeVO a, AllianceBadgeVO b)
        {
            return !(a == b);
        }
    }
}

/// <summary>
/// One row of a GKListView: the list view gives it its row index, shows or hides it, and keeps it
/// in the reuse pool under its Type.
/// </summary>
public interface IListItem
{
    string Type { get; }

    object Data { get; set; }

    int ItemIndex { get; set; }

    bool Visible { get; set; }
}

namespace GKClient
{
    /// <summary>
    /// Queues of the helper panel, BUILDING to TRAP in a row (HelperProxy walks them in that
    /// order). The lower-case name keys the queue's texts.
    /// </summary>
    public enum HelperConstants
    {
        NONE = 0,
        BUILDING = 1,
        RESEARCH = 2,
        TRAIN = 3,
        HOSPITAL = 4,
        EQUIPMENT = 5,
        MARCH = 6,
        TRAP = 7,
    }
}

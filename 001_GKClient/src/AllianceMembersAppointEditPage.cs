/*
 * Holds serialized references to four button-and-label pairs and two sprites, and has no logic of
 * its own, so any text or state on them is set elsewhere.
 */
using UnityEngine;

public class AllianceMembersAppointEditPage : MonoBehaviour
{

    [SerializeField]
    public UIButton btnMars;

    [SerializeField]
    public UILabel lblMars;


    [SerializeField]
    public UIButton btnDiplomat;

    [SerializeField]
    public UILabel lblDiplomat;


    [SerializeField]
    public UIButton btnTutor;

    [SerializeField]
    public UILabel lblTutor;


    [SerializeField]
    public UIButton btnHrofficer;

    [SerializeField]
    public UILabel lblHrofficer;


    [SerializeField]
    public UISprite bg;

    [SerializeField]
    public UISprite triangle;


}

/*
 * SignIn and SignOut have empty bodies, so calling them does nothing.
 */
using UnityEngine;

public class GKAmazon
{
    public static void SignIn()
    {
    }

    public static void SignOut()
    {
    }
}

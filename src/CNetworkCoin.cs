/*
 * A CObject carrying a network identifier and a value that defaults to one.
 */
using UnityEngine;
public class CNetworkCoin : CObject
{
    public int networkID;
    public int networkValue = 1;
    public CNetworkCoin()
    {
    }
}

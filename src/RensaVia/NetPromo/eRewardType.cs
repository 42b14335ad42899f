/*
 * Lists exactly two reward kinds, gems and coins, as enum values.
 */
using UnityEngine;

namespace RensaVia.NetPromo
{
    public enum eRewardType
    {
        GEMS,
        COINS
    }
}

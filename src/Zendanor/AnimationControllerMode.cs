/*
 * Which set of moves a doll's animator is in: none yet, the map, one of the mini-games or the
 * showroom.
 */
namespace Zendanor
{
    public enum AnimationControllerMode
    {
        NONE,
        MAP,
        MGB,
        MGBR,
        MGP,
        MGRP,
        MGWL,
        SR
    }
}

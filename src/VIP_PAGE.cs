/*
 * VIP screen pages: INVALID_PAGE is -1, and the real pages count up from 0.
 */
using UnityEngine;

public enum VIP_PAGE
{
    INVALID_PAGE = -1,
    VIP_MAIN_PAGE = 0,
    VIP_DETAIL_PAGE,
    ACTIVE_PAGE,
    ADD_POINT_PAGE,
}

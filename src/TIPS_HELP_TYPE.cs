/*
 * Help tip categories, numbered from 0: building, research, healing, smelting, obstacle removal,
 * and troop and fort training and healing.
 */
using UnityEngine;

public enum TIPS_HELP_TYPE
{
    BUILDING = 0,
    RESEARCH,
    HEALING,
    SMELT,
    REMOVE_OBSTCLE,
    TRAIN_TROOP,
    HEAL_TROOP,
    TRAIN_FORT,
    HEAL_FORT,
}

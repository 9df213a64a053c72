/*
 * Prop kinds, also used as the type of an item held in the hands. Values are implicit from 0 in
 * declaration order, so inserting or reordering members changes the numbers of every later member.
 */
using UnityEngine;

public enum PropType
{
    TrashBag_Prop,
    SM_Prop_PotPlant_05,
    SM_Prop_PotPlant_04,
    SM_Prop_Pot_01,
    SM_Prop_Pool_Float_Ring_04,
    SM_Prop_Plate_02,
    SM_Prop_Plate_01,
    SM_Prop_Plant_01,
    SM_Prop_Pillow_01,
    SM_Prop_Flowers_03,
    SM_Prop_Flowers_04,
    SM_Prop_Game_Controller_01,
    SM_Prop_Pan_01,
    SM_Prop_Cushion_01,
    SM_Prop_CardboardBox_01,
    SM_Prop_Bucket_01,
    Propanel_02_Prop,
    Propanel_01_Prop,
    Knife_Prop,
    Knife_Prop_1,
    Knife_Prop_2,
    RubbishBin_Prop,
    SM_Wep_PistolSwat_01
}

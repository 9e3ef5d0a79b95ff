/*
 * When Z is released, dresses this object's DragonBones armature in an armor set. For each listed
 * slot it builds the armature named after the set plus a short form of the slot name and hangs it
 * in that slot. It then changes zSpace for one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DragonBones;
using eSavca.Utils;
using UnityEngine;

public class TestDB_newSet : MonoBehaviour
{
    [SerializeField] private string _setName;
    private string[] DragonWarriorSlots = new string[]
    {
        "(c)helmet", "(c)shoulder_left", "(c)shoulder_right", "(c)chest"
        , "(c)hand_bracers_right", "(c)hand_glove_right", "(c)hand_glove_left"
        , "(c)pants_left", "(c)pants_right"
        , "(c)boots_left", "(c)boots_right"
    };

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (Input.GetKeyUp(KeyCode.Z))
	    {
	        DressUpArmor(DragonWarriorSlots, _setName);
        }
    }

    void DressUpArmor(string[] slotsName, string armorSetName)
    {
        var armatureComp = gameObject.GetComponent<UnityArmatureComponent>();

        foreach (var slotName in slotsName)
        {
            var abbr = string.Empty;
            //Generate full name of specific slot
            SplitString(SplitString(slotName, "(c)")[0], "_").Each((splittedItem,countNr) => abbr += splittedItem[0]);

            var armorSetItem = UnityFactory.factory.BuildArmature(armorSetName + "_" + abbr);
            armatureComp.armature.GetSlot(slotName).childArmature = armorSetItem;
        }
        //Need this hack to set right order of drawing child armatures
        StartCoroutine(AdjustZSpace(armatureComp));
    }

    IEnumerator AdjustZSpace(UnityArmatureComponent arma)
    {
        // Sets zSpace to 0.1 now and back to 0 once the frame has been rendered.
        arma.zSpace = 0.1f;
        yield return new WaitForEndOfFrame();
        arma.zSpace = 0f;
    }

    public static string[] SplitString(string source, string splitter)
    {
        var separators = new string[] { splitter };
        // Empty parts are dropped, so "(c)helmet" split on "(c)" gives only "helmet", with no
        // empty first entry.
        return source.Split(separators, StringSplitOptions.RemoveEmptyEntries);
    }
}

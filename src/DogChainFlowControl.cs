/*
 * Holds a settable broken-chain flag and makes every SculptureDisappearEffect play. Each is passed
 * effectTime and a random value between 0 and offset.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;

public class DogChainFlowControl : MonoBehaviour
{
    private bool chainBroken;
    private List<SculptureDisappearEffect> figures;

    public bool ChainBroken
    {
        get
        {
            return this.chainBroken;
        }
        set
        {
            this.chainBroken = value;
        }
    }

    public void DisappearAllFigures(float effectTime=0.5f, float offset =0)
    {
        // The lookup runs once and is cached, so figures created later are not included.
        if (figures == null)
        {
            figures = FindObjectsOfType<SculptureDisappearEffect>().ToList();
        }
        foreach (var figure in figures) {
            figure.Play(effectTime, UnityEngine.Random.Range(0, offset));
        }
    }
}

/*
 * Converts the material's _FactorX and _FactorY into mosaic cell sizes in pixels for the current
 * screen size and writes those sizes and their halves back to the material.
 */
using UnityEngine;

public class postprocessMosaicPreambuable : MonoBehaviour, CustomMaterialOnScreen.IPreambuable
{
    private float calculatedSizeX = 1f;
    private float calculatedSizeY = 1f;

    public void Preambule(CustomMaterialOnScreen cmos){

        // A factor of 0.9 on a 1920-pixel-wide screen gives (1 - 0.9) * 1920 = 192 pixels.
        calculatedSizeX = (1 - (float)cmos.GetMaterialProperty("_FactorX").GetValue()) * Screen.width;
        calculatedSizeY = (1 - (float)cmos.GetMaterialProperty("_FactorY").GetValue()) * Screen.height;

        cmos.Material.SetFloat("_CalculatedSizeX", calculatedSizeX);
        cmos.Material.SetFloat("_CalculatedSizeY", calculatedSizeY);

        cmos.Material.SetFloat("_CalculatedHalfX", calculatedSizeX * 0.5f);
        cmos.Material.SetFloat("_CalculatedHalfY", calculatedSizeY * 0.5f);
    }    
}

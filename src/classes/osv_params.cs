/*
 * Names lighting parameters: illumination kinds and direct and reflected glare.
 */
namespace evrario.classes
{
    enum osv_params {
        GeneralIllumination,
        CombinedIlluminationTotal,
        CombinedIlluminationFromGeneral,
        DirectGlare,
        ReflectedGlare
    }
}

/*
 * Declares the biological factor, id 2, with only its name and caption.
 */
namespace evrario.classes
{
    class XFactor2 : XFactor
    {
        public XFactor2()
        {
            factor_id = 2;
            Name = "BiologicalFactors";
            Caption = "Биологический";
        }
    }
}

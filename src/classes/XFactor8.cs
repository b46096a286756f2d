/*
 * Overall vibration reuses all of XFactor7's loading and rendering, and changes only its id, name
 * and caption.
 */
namespace evrario.classes
{
    class XFactor8 : XFactor7
    {
        public XFactor8() : base()
        {
            // Id 8 makes XFactor7.getXAML use the other template and both norm columns.
            factor_id = 8;
            Name = "OverallVibration";
            Caption = "Вибрация общая";
        }
    }
}

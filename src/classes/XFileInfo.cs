/*
 * Plain holder for three strings; the created date stays text rather than a parsed date.
 */
namespace evrario.classes
{
    class XFileInfo
    {
        public string SchemeVersion { get; set; }
        public string DataSource { get; set; }
        public string CreatedDate { get; set; }                
    }
}

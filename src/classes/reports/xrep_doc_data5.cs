using System.ComponentModel;

/// <summary>
/// используется при формировании отчетов
/// </summary>
namespace evrario.classes.reports
{
    /// <summary>
    /// One report row for a workplace measurement; the property order matches the table's column
    /// order, and DisplayName supplies each column header, so reordering or renaming changes the
    /// printed layout.
    /// </summary>
    class xrep_doc_data5
    {
        //////////////////////////
        // общие данные аттестуемого рабочего места
        // порядок полей – как в таблице
        [DisplayName("Рабочее место")] // задает отображаемое при выводе имя свойства
        public string name { get; set; } // //Место работы или подразделение предприятия, где производились измерения (оценки).
        [DisplayName("Номер рабочго места")]
        public string rm_num { get; set; } //  //Номер рабочего места
        [DisplayName("Место измерения")]
        public string zone { get; set; } // //Зона, участок, где производились измерения (оценки)
        [DisplayName("Показатель")]
        public string param { get; set; } // //Наименования вредного производственного фактора, в отношении норматива которого проводилось измерения (оценка).
        [DisplayName("Значение")]
        public string value { get; set; } // //Фактическое значение
        /// <summary>
        /// Factor name, shown in its own column.
        /// </summary>
        [DisplayName("Фактор")]        
        public string fac_name { get; set; }
    }
}

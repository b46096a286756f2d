/*
 * Keeps a list of xrep_doc_rm records and narrows it through a set of named value filters.
 * init_filters builds one filter per record field, in a fixed order, each holding the distinct
 * values found in data. GetData copies data and applies every enabled filter in turn, keeping
 * records whose field value is in that filter's values2. Filters match on their exact name string,
 * so the names set in init_filters must equal those tested in GetData. FindRM_ID is a separate
 * lookup of one record by rm_num.
 */
using evrario.classes.reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace evrario.classes.reports
{
    /// <summary>
    /// Holds the record list and its filters. Set data before calling init_filters.
    /// </summary>
    class rm_data_cls
    {
        /// <summary>
        /// Source records. GetData never changes this list; it filters a copy.
        /// </summary>
        public List<xrep_doc_rm> data { get; set; }
        /// <summary>
        /// Returns the first record whose rm_num equals an entry of ids, trying ids in list order;
        /// returns null when none match or ids is empty.
        /// </summary>
        public xrep_doc_rm FindRM_ID(List<string> ids)
        {
            xrep_doc_rm o = null;
            // The dictionary is rebuilt on every call. ToDictionary throws ArgumentException if
            // two records share the same rm_num.
            var by_rm_num = data.ToDictionary(m => m.rm_num);

            foreach (var id in ids)
	        {
                // On a miss TryGetValue resets o to null, so o only holds a record when this id
                // matched.
                by_rm_num.TryGetValue(id, out o);
                if (o != null)
	            {
                    return o;
	            }
	        }
            // Reached only when no id matched, so o is null here.
            return o;            
        }
        /// <summary>
        /// Result of applying all enabled filters to data, as a new list. With no filter enabled it
        /// holds every record.
        /// </summary>
        public IEnumerable<xrep_doc_rm> GetData
        {
            get
            {
                // Without data there is nothing to filter, so the caller gets null rather than an
                // empty list.
                if (data == null)
                {
                    return null;
                }
                // Copying first means each Where narrows the copy and leaves data untouched.
                var new_data = data.ToList();
                
                foreach (var filter in filters)
                {
                    // Disabled filters are skipped entirely. Filters are created disabled, so
                    // GetData returns all records until a caller enables one.
                    if (filter.IsEnabled)
                    {
                        // Each branch compares the filter name with one field. Filters combine as
                        // AND: a record survives only if every enabled filter accepts it. An
                        // enabled filter with an empty values2 removes every record.
                        if (filter.name == "Группа РМ (классификация ФГИС)")
                        {
                            // Example: rm_type values A, B, A with values2 = {"A"} leaves the two
                            // A records.
                            new_data = new_data.Where(m => filter.values2.Contains(m.rm_type)).ToList();
                        }
                        if (filter.name == "Декларирование")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.rm_decl)).ToList();
                        }
                        if (filter.name == "Кол-во работников")
                        {
                            // Numeric counts are compared as strings. init_filters builds the
                            // values with the same ToString call, so the strings offered in that
                            // filter match the ones tested here.
                            new_data = new_data.Where(m => filter.values2.Contains(m.colrab.ToString())).ToList();
                        }
                        if (filter.name == "Кол-во женщин")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.colwom.ToString())).ToList();
                        }
                        if (filter.name == "Химический")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor1)).ToList();
                        }
                        if (filter.name == "Биологический")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor2)).ToList();
                        }
                        if (filter.name == "Аэрозоли ПФД")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor3)).ToList();
                        }
                        if (filter.name == "Шум")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor4)).ToList();
                        }
                        if (filter.name == "Инфразвук")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor5)).ToList();
                        }
                        if (filter.name == "Ультразвук")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor6)).ToList();
                        }
                        if (filter.name == "Вибрация общая")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor7)).ToList();
                        }
                        if (filter.name == "Вибрация локальная")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor8)).ToList();
                        }
                        if (filter.name == "ЭМП и УФИ")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor9)).ToList();
                        }
                        if (filter.name == "Ион.излучение")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor10)).ToList();
                        }
                        if (filter.name == "Микроклимат")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor11)).ToList();
                        }
                        if (filter.name == "Световая среда")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor12)).ToList();
                        }
                        if (filter.name == "Тяжесть")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor13)).ToList();
                        }
                        if (filter.name == "Напряженность")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.factor14)).ToList();
                        }
                        if (filter.name == "Итоговый класс")
                        {
                            // kut, dopl, otpusk, week, milk, prof_pit and lpo are filtered the
                            // same way as the factor fields above.
                            new_data = new_data.Where(m => filter.values2.Contains(m.kut)).ToList();
                        }
                        if (filter.name == "Доплаты")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.dopl)).ToList();
                        }
                        if (filter.name == "Доп.отпуск")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.otpusk)).ToList();
                        }
                        if (filter.name == "Сокр.день")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.week)).ToList();
                        }
                        if (filter.name == "Молоко")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.milk)).ToList();
                        }
                        if (filter.name == "Проф.питание")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.prof_pit)).ToList();
                        }
                        if (filter.name == "Льготная пенсия")
                        {
                            new_data = new_data.Where(m => filter.values2.Contains(m.lpo)).ToList();
                        }
                    }
                }
                // Records pass through in their original order, minus any that an enabled filter
                // rejected.
                return new_data;
            }
        }

        /// <summary>
        /// Filter list read by GetData. Each name must match one tested there, or that filter has
        /// no effect.
        /// </summary>
        public List<filter_cls> filters { get; set; }
        /// <summary>
        /// Starting with an empty list lets GetData loop over filters before init_filters has run.
        /// </summary>
        public rm_data_cls()
        {
            filters = new List<filter_cls>();
        }
        /// <summary>
        /// Appends one filter per field, in the same order GetData tests them. data must be set
        /// first, because Select on a null source throws ArgumentNullException. Each call adds a
        /// full new set, so a second call leaves two filters under each name.
        /// </summary>
        public void init_filters()
        {
            filter_cls f = new filter_cls();
            f.name = "Группа РМ (классификация ФГИС)";
            // values is a deferred Distinct query over data. It runs again on each enumeration and
            // builds new check_cls objects each time. Distinct compares items through
            // check_cls.Equals and GetHashCode, so records sharing rm_type yield one entry.
            f.values = data.Select(m => new check_cls() { value = m.rm_type, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Декларирование";
            f.values = data.Select(m => new check_cls() { value = m.rm_decl, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Кол-во работников";
            // Distinct works on the string form, so counts 5, 5 and 7 give the two values "5" and
            // "7".
            f.values = data.Select(m => new check_cls() { value = m.colrab.ToString(), IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Кол-во женщин";
            f.values = data.Select(m => new check_cls() { value = m.colwom.ToString(), IsEnabled = true }).Distinct();
            filters.Add(f);
            
            f = new filter_cls();
            f.name = "Химический";
            f.values = data.Select(m => new check_cls() { value = m.factor1, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Биологический";
            f.values = data.Select(m => new check_cls() { value = m.factor2, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Аэрозоли ПФД";
            f.values = data.Select(m => new check_cls() { value = m.factor3, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Шум";
            f.values = data.Select(m => new check_cls() { value = m.factor4, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Инфразвук";
            f.values = data.Select(m => new check_cls() { value = m.factor5, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Ультразвук";
            f.values = data.Select(m => new check_cls() { value = m.factor6, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Вибрация общая";
            f.values = data.Select(m => new check_cls() { value = m.factor7, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Вибрация локальная";
            f.values = data.Select(m => new check_cls() { value = m.factor8, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "ЭМП и УФИ";
            f.values = data.Select(m => new check_cls() { value = m.factor9, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Ион.излучение";
            f.values = data.Select(m => new check_cls() { value = m.factor10, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Микроклимат";
            f.values = data.Select(m => new check_cls() { value = m.factor11, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Световая среда";
            f.values = data.Select(m => new check_cls() { value = m.factor12, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Тяжесть";
            f.values = data.Select(m => new check_cls() { value = m.factor13, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Напряженность";
            f.values = data.Select(m => new check_cls() { value = m.factor14, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Итоговый класс";
            f.values = data.Select(m => new check_cls() { value = m.kut, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Доплаты";
            f.values = data.Select(m => new check_cls() { value = m.dopl, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Доп.отпуск";
            f.values = data.Select(m => new check_cls() { value = m.otpusk, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Сокр.день";
            f.values = data.Select(m => new check_cls() { value = m.week, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Молоко";
            f.values = data.Select(m => new check_cls() { value = m.milk, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Проф.питание";
            f.values = data.Select(m => new check_cls() { value = m.prof_pit, IsEnabled = true }).Distinct();
            filters.Add(f);

            f = new filter_cls();
            f.name = "Льготная пенсия";
            // This is the last filter; GetData tests the same name last.
            f.values = data.Select(m => new check_cls() { value = m.lpo, IsEnabled = true }).Distinct();
            filters.Add(f);
        }
    }

    /// <summary>
    /// One named filter. values lists the choices drawn from the data; values2 holds the strings
    /// GetData actually matches against.
    /// </summary>
    class filter_cls
    {        
        /// <summary>
        /// Defaults to false, so a new filter does not narrow GetData until it is enabled.
        /// </summary>
        public bool IsEnabled { get; set; }        
        public string name { get; set; }
        public IEnumerable<check_cls> values { get; set; }
        /// <summary>
        /// GetData keeps a record only if its field string is contained in this list.
        /// </summary>
        public List<string> values2 { get; set; }
        public filter_cls()
        {
            // Starting empty lets Contains run without a null check. If the filter is enabled
            // while this list is still empty, it rejects every record.
            values2 = new List<string>();
        }
    }
    /// <summary>
    /// One selectable filter value. Equality looks only at value, so Distinct treats entries with
    /// the same string as duplicates whatever their IsEnabled.
    /// </summary>
    class check_cls : IEquatable<check_cls>
    {
        public bool IsEnabled { get; set; }
        public string value { get; set; }
        /// <summary>
        /// Compares by value alone and ignores IsEnabled.
        /// </summary>
        public bool Equals(check_cls other)
        {
            return value.Equals(other.value);
        }
        /// <summary>
        /// Hashes value alone, consistent with Equals, so Distinct can group equal strings.
        /// </summary>
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}

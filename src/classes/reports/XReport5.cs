/*
 * Builds a flat table of report rows from the attested workplaces of an attestation, with one
 * xrep_doc_data5 for each measured value, and offers a predicate that narrows that table by factor
 * label. fill_data replaces izm_data with a new list and walks every workplace. Each factor in use
 * is loaded and handed to a reader, which appends rows tagged with the workplace Id, its Position,
 * a factor label, a parameter text with units, a zone and a value. Every reader writes into the
 * same izm_data list, so rows come out in workplace order and, within a workplace, in the fixed
 * order of the factor and group checks. Filter compares a row's factor label with FilterFactor,
 * whose choices are the labels in FilterFactors, the same strings the readers write.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using evrario.classes.reports;
using Newtonsoft.Json;

namespace evrario.classes.reports
{
    /// <summary>
    /// Holds the report rows and the filter state. A caller fills it through fill_data, then reads
    /// izm_data and may test each row with Filter; until fill_data has run, izm_data is null.
    /// </summary>
    class XReport5
    {
        /// <summary>
        /// Rows produced by the last fill_data call. The list is replaced, not appended to, on each
        /// fill. Every reader method adds to it directly, so it must exist before any of them runs.
        /// </summary>
        public List<xrep_doc_data5> izm_data { get; set; }

        /// <summary>
        /// Factor label that Filter matches against each row's fac_name; null or empty lets every
        /// row through. The comparison is exact and case-sensitive, so a value only selects rows
        /// when it equals one of the label strings the readers write, such as an entry of
        /// FilterFactors.
        /// </summary>
        public string FilterFactor { get; set; }
        public string FilterAny { get; set; }
        public string FilterDate { get; set; }
        /// <summary>
        /// Choice list of factor labels, filled in the constructor. Its 18 entries are the same
        /// strings that the Read methods and fill_laser put into fac_name, so choosing any one of
        /// them as FilterFactor selects exactly the rows of that factor.
        /// </summary>
        public List<string> FilterFactors { get; set; }

        /// <summary>
        /// Only builds FilterFactors; izm_data and the filter strings keep their default null until
        /// a caller sets them or fill_data runs.
        /// </summary>
        public XReport5()
        {
            // The entries follow the order in which fill_data_helper and ReadFac9 emit the labels:
            // chemical first and work intensity last, with laser rows after ultraviolet because
            // both come from the same reader.
            FilterFactors = new List<string>();
            FilterFactors.Add("Химический");
            FilterFactors.Add("Аэрозоли ПФД");
            FilterFactors.Add("Шум");
            FilterFactors.Add("Инфразвук");
            FilterFactors.Add("Ультразвук");
            FilterFactors.Add("Локальная вибрация");
            FilterFactors.Add("Общая вибрация");
            FilterFactors.Add("ЭМП 50 Гц");
            FilterFactors.Add("ЭМП РЧ");
            FilterFactors.Add("ЭСП");
            FilterFactors.Add("ПМП");
            FilterFactors.Add("УФИ");
            FilterFactors.Add("Лазерное излучение");
            FilterFactors.Add("Ионизирующее излучение");
            FilterFactors.Add("Микроклимат");
            FilterFactors.Add("Световая среда");
            FilterFactors.Add("Тяжесть труда");
            FilterFactors.Add("Напряженность труда");
        }

        /// <summary>
        /// Returns true when no factor filter is set, or when the row's fac_name equals
        /// FilterFactor exactly, and false for every other row. Example: with FilterFactor "Шум", a
        /// row tagged "Шум" passes and one tagged "Инфразвук" does not; with FilterFactor empty,
        /// both pass. Only FilterFactor is consulted. A null data argument throws
        /// NullReferenceException when a filter is set, because fac_name is then read.
        /// </summary>
        public bool Filter(xrep_doc_data5 data)
        {
            // Starts as a rejection; only the two branches below can turn it into acceptance.
            bool result = false;

            // Null and empty are treated alike, so setting either value clears the filter and
            // shows all rows.
            if (string.IsNullOrEmpty(FilterFactor))
            {
                result = true;
            }
            else
            {
                // String == compares ordinally, so a label that differs in case or has extra
                // spaces never matches.
                if (data.fac_name == FilterFactor)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Entry point for building the table. A fresh list is created first, so the readers have a
        /// list to write into and rows from an earlier call are dropped rather than accumulated.
        /// The attestation must reach Enterprise.WorkPlaces.WorkPlacesAttested.RMs without a null
        /// on the way, because the helper dereferences that chain directly.
        /// </summary>
        public void fill_data(XAttestation Attestation)
        {
            izm_data = new List<xrep_doc_data5>();
            fill_data_helper(Attestation);
        }

        /// <summary>
        /// Walks every attested workplace and looks up its factors by fixed position in
        /// Conditions.factors. Index 0 is treated as the chemical factor, indices 2 through 13 as
        /// the other factor classes, and index 1 is not read here. A factor whose WorkingConditions
        /// is exactly "-" is skipped without loading. Any other value, including an empty string,
        /// leads to load() and then the matching reader, which gets the workplace Id as rm_num and
        /// Position as the row name.
        /// </summary>
        private void fill_data_helper(XAttestation Attestation)
        {
            // Every workplace needs at least 14 entries in Conditions.factors, because all
            // thirteen positions read below, up to index 13, are indexed without a bounds check; a
            // shorter collection makes the indexer fail.
            foreach (XWorkPlaceAttested rm in Attestation.Enterprise.WorkPlaces.WorkPlacesAttested.RMs)
            {
                // The as cast yields null when the entry is not an XFactor1, and the next line
                // would then throw. The loop relies on position 0 always holding the chemical
                // factor object, and the same holds for each position below and its class.
                XFactor1 fac = rm.Conditions.factors[0] as XFactor1;
                // Only the exact string "-" marks a factor as not assessed. The test comes before
                // load(), so unassessed factors are never loaded.
                if (fac.WorkingConditions != "-")
                {
                    // load() runs before the reader, so ReadFac1 walks the factor as it stands
                    // after loading. The same load-then-read order is kept for every factor below.
                    fac.load();
                    ReadFac1(fac, rm.Id, rm.Position);
                }

                // Position 2 feeds the "Аэрозоли ПФД" rows; position 1 is passed over.
                XFactor3 fac3 = rm.Conditions.factors[2] as XFactor3;
                if (fac3.WorkingConditions != "-")
                {
                    fac3.load();
                    ReadFac3(fac3, rm.Id, rm.Position);
                }

                // Position 3 is the noise factor; its reader can add rows from up to four separate
                // sources.
                XFactor4 fac4 = rm.Conditions.factors[3] as XFactor4;
                if (fac4.WorkingConditions != "-")
                {
                    fac4.load();
                    ReadFac4(fac4, rm.Id, rm.Position);
                }

                // Position 4 feeds the "Инфразвук" rows, with one value per measuring place.
                XFactor5 fac5 = rm.Conditions.factors[4] as XFactor5;
                if (fac5.WorkingConditions != "-")
                {
                    fac5.load();
                    ReadFac5(fac5, rm.Id, rm.Position);
                }

                // Position 5 feeds the "Ультразвук" rows, which are expanded per octave band.
                XFactor6 fac6 = rm.Conditions.factors[5] as XFactor6;
                if (fac6.WorkingConditions != "-")
                {
                    fac6.load();
                    ReadFac6(fac6, rm.Id, rm.Position);
                }

                // Positions 6 and 7 are the two vibration factors, which share the X;Y;Z row
                // format.
                XFactor7 fac7 = rm.Conditions.factors[6] as XFactor7;
                if (fac7.WorkingConditions != "-")
                {
                    fac7.load();
                    ReadFac7(fac7, rm.Id, rm.Position);
                }

                XFactor8 fac8 = rm.Conditions.factors[7] as XFactor8;
                if (fac8.WorkingConditions != "-")
                {
                    fac8.load();
                    ReadFac8(fac8, rm.Id, rm.Position);
                }

                // Position 8 carries electromagnetic, ultraviolet and laser groups, all read by
                // ReadFac9 under six different labels.
                XFactor9 fac9 = rm.Conditions.factors[8] as XFactor9;
                if (fac9.WorkingConditions != "-")
                {
                    fac9.load();
                    ReadFac9(fac9, rm.Id, rm.Position);
                }

                // Position 9 feeds the "Ионизирующее излучение" rows.
                XFactor10 fac10 = rm.Conditions.factors[9] as XFactor10;
                if (fac10.WorkingConditions != "-")
                {
                    fac10.load();
                    ReadFac10(fac10, rm.Id, rm.Position);
                }

                // Positions 10 and 11 feed the per-place microclimate and lighting rows.
                XFactor11 fac11 = rm.Conditions.factors[10] as XFactor11;
                if (fac11.WorkingConditions != "-")
                {
                    fac11.load();
                    ReadFac11(fac11, rm.Id, rm.Position);
                }

                XFactor12 fac12 = rm.Conditions.factors[11] as XFactor12;
                if (fac12.WorkingConditions != "-")
                {
                    fac12.load();
                    ReadFac12(fac12, rm.Id, rm.Position);
                }

                // Positions 12 and 13 hold whole-workplace indicators, whose rows carry the zone
                // "-".
                XFactor13 fac13 = rm.Conditions.factors[12] as XFactor13;
                if (fac13.WorkingConditions != "-")
                {
                    fac13.load();
                    ReadFac13(fac13, rm.Id, rm.Position);
                }

                XFactor14 fac14 = rm.Conditions.factors[13] as XFactor14;
                if (fac14.WorkingConditions != "-")
                {
                    fac14.load();
                    ReadFac14(fac14, rm.Id, rm.Position);
                }
            }
        }

        /// <summary>
        /// Emits one "Химический" row per measuring place of each chemical agent, so 2 agents with
        /// 3 places each give 6 rows, and an agent without places adds nothing. The parameter text
        /// is the agent's display name from GetHimName plus the mg/m3 unit. The value is the
        /// place's ConcentrationMax.
        /// </summary>
        void ReadFac1(XFactor1 fac, string rm_num, string rm_name)
        {
            foreach (XChemicalAgent him in fac.ChemicalAgents)
            {
                foreach (XMeasuringPlaceF1 pos in him.MeasuringPlaces)
                {
                    // A new row object for each place keeps rows independent; if one object were
                    // reused, every list entry would refer to the same object and show the last
                    // values written.
                    xrep_doc_data5 data = new xrep_doc_data5();

                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Химический";

                    // The display name falls back to the agent code when no dictionary entry is
                    // found, so this text is never built from a failed lookup.
                    data.param = GetHimName(him) + ", мг/м3";
                    data.zone = pos.Name;
                    // The maximum concentration is reported here, whereas ReadFac3 reports the
                    // average from the same place type.
                    data.value = pos.ConcentrationMax;

                    // Rows are appended at once, so they keep the agent-then-place order of the
                    // source collections.
                    izm_data.Add(data);
                }
            }
        }

        /// <summary>
        /// Same shape as ReadFac1: it walks ChemicalAgents of the aerosol factor and writes
        /// "Аэрозоли ПФД" rows, but takes ConcentrationAvg as the value.
        /// </summary>
        void ReadFac3(XFactor3 fac, string rm_num, string rm_name)
        {
            foreach (XChemicalAgent him in fac.ChemicalAgents)
            {
                foreach (XMeasuringPlaceF1 pos in him.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();

                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Аэрозоли ПФД";

                    data.param = GetHimName(him) + ", мг/м3";
                    data.zone = pos.Name;
                    // Average rather than maximum concentration, which is the only difference in
                    // value source from the chemical rows.
                    data.value = pos.ConcentrationAvg;

                    izm_data.Add(data);
                }
            }
        }

        /// <summary>
        /// Collects noise rows from up to four independent sources, in this order: work operations,
        /// the work-function strategy, the work-day strategy and the factor's own measuring places.
        /// Each source that is present adds its rows, so a factor holding both a strategy and
        /// measuring places yields rows from both. All rows share the same sound-level parameter
        /// text and differ only by zone and value.
        /// </summary>
        void ReadFac4(XFactor4 fac, string rm_num, string rm_name)
        {
            // Each strategy is optional; a null one adds no rows and is not touched further.
            if (fac.WorkOperationStrategy != null)
            {
                foreach (XWorkOperation WO in fac.WorkOperationStrategy.WorkOperations)
                {
                    // Accumulator for one operation. An operation with no measurement data leaves
                    // it empty, and its row is still added, with an empty value.
                    string meas = "";
                    foreach (XMeasuringDataF4 mds in WO.MeasuringDatas)
                    {
                        // Joins values with ";" and no leading separator; whether meas is empty
                        // decides the branch. Values "80", "82" give "80;82". Empty values at the
                        // start are absorbed: "", "85", "87" give "85;87". A later empty value
                        // keeps its separator: "80", "" gives "80;".
                        if (meas == "")
                        {
                            meas = mds.Value;
                        }
                        else
                        {
                            meas = meas + ";" + mds.Value;
                        }
                    }

                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Шум";

                    data.param = "Уровень звука, дБ";
                    // The zone is the operation name, so one row stands for a whole operation
                    // rather than for a single measurement.
                    data.zone = WO.Name;
                    data.value = meas;

                    izm_data.Add(data);
                }
            }

            if (fac.WorkFunctionStrategy != null)
            {
                // The strategy's data have no place names, so the measurements are numbered from 1
                // to label the zones: three data give "Измерение №1", "Измерение №2", "Измерение
                // №3".
                int n = 0;
                foreach (XMeasuringDataF4 mds in fac.WorkFunctionStrategy.MeasuringDatas)
                {
                    // The increment comes before the zone text, which is why numbering starts at
                    // 1, not 0.
                    n++;
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Шум";

                    data.param = "Уровень звука, дБ";
                    data.zone = "Измерение №" + n.ToString();
                    // One row per measurement here, unlike the operation source above, which packs
                    // all of an operation's values into one row.
                    data.value = mds.Value;

                    izm_data.Add(data);
                }
            }

            if (fac.WorkDayStrategy != null)
            {
                // A separate counter, so a work-day series also starts at "Измерение №1" even
                // after the function strategy has produced numbered rows. Two rows from different
                // strategies can therefore share the same zone text.
                int n = 0;
                foreach (XMeasuringDataF4 mds in fac.WorkDayStrategy.MeasuringDatas)
                {
                    n++;
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Шум";

                    data.param = "Уровень звука, дБ";
                    data.zone = "Измерение №" + n.ToString();
                    data.value = mds.Value;

                    izm_data.Add(data);
                }

            }

            // MeasuringPlaces is read with no null check, so it must be an existing collection; an
            // empty one yields no rows.
            if (fac.MeasuringPlaces.Count > 0)
            {
                foreach (XMeasuringPlaceF4 p in fac.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Шум";

                    data.param = "Уровень звука, дБ";
                    data.zone = p.Name;
                    // Each place carries a single sound level, which is copied unchanged.
                    data.value = p.Value;

                    izm_data.Add(data);
                }

            }

        }

        /// <summary>
        /// One "Инфразвук" row per measuring place, with the place's single Value under the overall
        /// sound-pressure parameter. MeasuringPlaces must be non-null, as it is read without a
        /// check.
        /// </summary>
        void ReadFac5(XFactor5 fac, string rm_num, string rm_name)
        {
            if (fac.MeasuringPlaces.Count > 0)
            {
                foreach (XMeasuringPlaceF5 p in fac.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Инфразвук";

                    data.param = "Общий уровень звукового давления, дБ";
                    data.zone = p.Name;
                    data.value = p.Value;

                    izm_data.Add(data);
                }
            }
        }

        /// <summary>
        /// Expands each measuring place into one row per octave band, so a place with 4 octaves
        /// yields 4 rows that share the same zone; the band appears in the parameter text rather
        /// than in the zone.
        /// </summary>
        void ReadFac6(XFactor6 fac, string rm_num, string rm_name)
        {
            if (fac.MeasuringPlaces.Count > 0)
            {
                foreach (XMeasuringPlaceF6 p in fac.MeasuringPlaces)
                {
                    // A place with no octaves adds no rows, even though the place exists.
                    foreach (XSoundPressureOctave o in p.SoundPressureOctaves)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Ультразвук";

                        // util.Dictionary.GetUltrasoundOctave turns the octave code into a kHz
                        // label, which is put in parentheses, so two bands at the same place
                        // differ only by this suffix.
                        data.param = "Уровень звукового давления, дБ (" + util.Dictionary.GetUltrasoundOctave(o.Octave) + " кГц)";
                        data.zone = p.Name;
                        data.value = o.Value;

                        izm_data.Add(data);
                    }

                }
            }
        }

        /// <summary>
        /// One "Локальная вибрация" row per place. The three axis readings are packed into a single
        /// value, in the X;Y;Z order named in the parameter text.
        /// </summary>
        void ReadFac7(XFactor7 fac, string rm_num, string rm_name)
        {
            if (fac.MeasuringPlaces.Count > 0)
            {
                foreach (XMeasuringPlaceF7 p in fac.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Локальная вибрация";

                    data.param = "Корректированный уровень виброускорения, дБ (X;Y;Z)";
                    data.zone = p.Name;
                    // Plain concatenation: readings "110", "112" and "108" become "110;112;108". A
                    // null axis reading leaves an empty slot, as in "110;;108", so the value
                    // always has two separators.
                    data.value = p.ValueX + ";" + p.ValueY + ";" + p.ValueZ;

                    izm_data.Add(data);
                }
            }
        }

        /// <summary>
        /// Same as ReadFac7 apart from the "Общая вибрация" label. It walks the general-vibration
        /// factor's places as XMeasuringPlaceF7, so both vibration kinds produce rows in the same
        /// X;Y;Z format.
        /// </summary>
        void ReadFac8(XFactor8 fac, string rm_num, string rm_name)
        {
            if (fac.MeasuringPlaces.Count > 0)
            {
                foreach (XMeasuringPlaceF7 p in fac.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Общая вибрация";

                    data.param = "Корректированный уровень виброускорения, дБ (X;Y;Z)";
                    data.zone = p.Name;
                    data.value = p.ValueX + ";" + p.ValueY + ";" + p.ValueZ;

                    izm_data.Add(data);
                }
            }
        }

        /// <summary>
        /// Reads the many measurement groups of one factor object. The 50 Hz groups are read only
        /// when IsElectromagneticField50Hz is true, and the radio-frequency groups only when
        /// IsRadioFields is true. The electrostatic, constant magnetic, ultraviolet and laser
        /// groups are read whenever they are non-null, whatever those flags say. Each non-null
        /// group adds one row per measuring place, with GetMeasuringData as the value, and the
        /// fac_name label depends on the group.
        /// </summary>
        void ReadFac9(XFactor9 fac, string rm_num, string rm_name)
        {
            // When this flag is false, all seven 50 Hz groups are skipped, even if they hold data.
            if (fac.IsElectromagneticField50Hz)
            {
                // The null check is made at group level only; a non-null group must also have an
                // existing MeasuringPlaces collection.
                if (fac.ElectricFieldIntensity50Hz != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.ElectricFieldIntensity50Hz.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП 50 Гц";

                        data.param = "Напряженность электрического поля, кВ/м (В/м)";
                        data.zone = mp.Name;
                        // GetMeasuringData supplies the displayed value for every row in this
                        // method, while ReadFac10 reads Value from the same place type.
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                // Overall magnetic intensity and induction are separate groups, so a place
                // measured for both yields two rows with different units.
                if (fac.OverallMagneticFieldIntensity50Hz != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.OverallMagneticFieldIntensity50Hz.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП 50 Гц";

                        data.param = "Напряженность магнитного поля, А/м";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                if (fac.OverallMagneticFieldInduction50Hz != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.OverallMagneticFieldInduction50Hz.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП 50 Гц";

                        data.param = "Индукция общего магнитного поля, мкТл";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                // The local magnetic groups mirror the overall ones above; only the parameter text
                // tells them apart in the table.
                if (fac.LocalMagneticFieldIntensity50Hz != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.LocalMagneticFieldIntensity50Hz.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП 50 Гц";

                        data.param = "Напряженность локального магнитного поля, А/м";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                if (fac.LocalMagneticFieldInduction50Hz != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.LocalMagneticFieldInduction50Hz.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП 50 Гц";

                        data.param = "Индукция локального магнитного поля, мкТл";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                // The three operative-condition groups all report magnetic field intensity; only
                // the mode number at the end of the parameter text tells them apart.
                if (fac.OperativeConditions1 != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.OperativeConditions1.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП 50 Гц";

                        data.param = "Напряженность магнитного поля, А/м (режим 1)";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                if (fac.OperativeConditions2 != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.OperativeConditions2.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП 50 Гц";

                        data.param = "Напряженность магнитного поля, А/м (режим 2)";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                if (fac.OperativeConditions3 != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.OperativeConditions3.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП 50 Гц";

                        data.param = "Напряженность магнитного поля, А/м (режим 3)";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }
            }

            // The radio-frequency groups are read in band order. Each group names its band and
            // field kind in the parameter text, and the zone is still the measuring place name.
            if (fac.IsRadioFields)
            {
                if (fac.RadioFields_001_003mHz_ep != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.RadioFields_001_003mHz_ep.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП РЧ";

                        data.param = "Напряженность электрического поля от 10 до 30 кГц, кВ/м";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                // Electric and magnetic groups for the same band are independent, so either can
                // appear without the other.
                if (fac.RadioFields_001_003mHz_mp != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.RadioFields_001_003mHz_mp.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП РЧ";

                        data.param = "Напряженность магнитного поля от 10 до 30 кГц, А/м";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                if (fac.RadioFields_003_3mHz_ep != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.RadioFields_003_3mHz_ep.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП РЧ";

                        data.param = "Напряженность электрического поля диапазона от 30 кГц до 3 мГц, кВ/м";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                if (fac.RadioFields_003_3mHz_mp != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.RadioFields_003_3mHz_mp.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП РЧ";

                        data.param = "Напряженность магнитного поля диапазона от 30 кГц до 3 мГц, А/м";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                if (fac.RadioFields_3_30mHz_ep != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.RadioFields_3_30mHz_ep.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП РЧ";

                        data.param = "Напряженность электрического поля диапазона от 3 до 30 мГц, кВ/м";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                if (fac.RadioFields_30_300mHz_ep != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.RadioFields_30_300mHz_ep.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП РЧ";

                        data.param = "Напряженность электрического поля диапазона от 30 до 300 мГц, кВ/м";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                if (fac.RadioFields_30_50mHz_mp != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.RadioFields_30_50mHz_mp.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП РЧ";

                        data.param = "Напряженность магнитного поля диапазона от 30 до 50 мГц, А/м";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                // The two energy-flux-density groups differ only by the local-exposure note in the
                // parameter text.
                if (fac.RadioFields_300mHz_300gHz != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.RadioFields_300mHz_300gHz.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП РЧ";

                        data.param = "Плотность потока энергии, мкВт/см2";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }

                if (fac.RadioFields_300mHz_300gHz_loc != null)
                {
                    foreach (XMeasuringPlaceEmp mp in fac.RadioFields_300mHz_300gHz_loc.MeasuringPlaces)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "ЭМП РЧ";

                        data.param = "Плотность потока энергии (локальное облучение), мкВт/см2";
                        data.zone = mp.Name;
                        data.value = mp.GetMeasuringData;

                        izm_data.Add(data);
                    }
                }
            }

            // From here on, no flag is checked, so an electrostatic group is reported even when
            // both flags above are false.
            if (fac.ElectrostaticField != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.ElectrostaticField.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "ЭСП";

                    data.param = "Напряженность электрического поля, кВ/м";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }
            }

            // Four constant magnetic field groups, overall and local, for intensity and induction,
            // all labelled "ПМП"; the local ones are marked by "лок.возд." in the parameter text.
            if (fac.OverallMagneticFieldIntensity != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.OverallMagneticFieldIntensity.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "ПМП";

                    data.param = "Напряженность постоянного магнитного поля, А/м";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }
            }

            if (fac.OverallMagneticFieldInduction != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.OverallMagneticFieldInduction.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "ПМП";

                    data.param = "Индукция постоянного магнитного поля, мкТл";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }
            }

            if (fac.LocalMagneticFieldIntensity != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.LocalMagneticFieldIntensity.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "ПМП";

                    data.param = "Напряженность постоянного магнитного поля (лок.возд.), А/м";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }
            }

            if (fac.LocalMagneticFieldInduction != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.LocalMagneticFieldInduction.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "ПМП";

                    data.param = "Индукция постоянного магнитного поля (лок.возд.), мкТл";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }
            }

            // Six ultraviolet groups, told apart by band and by the exposure period in the
            // parameter text (60 or 240 min); the last group combines two bands in one parameter.
            if (fac.UVA_60min != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.UVA_60min.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "УФИ";

                    data.param = "Интенсивность излучения в области УФ-А (60 мин), Вт/м2";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }
            }

            if (fac.UVB_60min != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.UVB_60min.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "УФИ";

                    data.param = "Интенсивность излучения в области УФ-B (60 мин), Вт/м2";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }
            }

            if (fac.UVC_60min != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.UVC_60min.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "УФИ";

                    data.param = "Интенсивность излучения в области УФ-C (60 мин), Вт/м2";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }
            }

            if (fac.UVA_240min != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.UVA_240min.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "УФИ";

                    data.param = "Интенсивность излучения в области УФ-A (240 мин), Вт/м2";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }
            }

            if (fac.UVB_240min != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.UVB_240min.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "УФИ";

                    data.param = "Интенсивность излучения в области УФ-B (240 мин), Вт/м2";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }
            }

            if (fac.UVBC != null)
            {
                foreach (XMeasuringPlaceEmp mp in fac.UVBC.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "УФИ";

                    data.param = "Интенсивность излучения в области УФ-В + УФ-С, Вт/м2";
                    data.zone = mp.Name;
                    data.value = mp.GetMeasuringData;

                    izm_data.Add(data);
                }

            }

            // Laser data is split by exposed tissue. Each non-empty list goes to fill_laser with a
            // tissue label, which ends up inside the parameter text.
            if (fac.LaserRadiation != null)
            {
                // Count is read on all three lists, so each must exist once LaserRadiation is
                // non-null; an empty list is skipped before fill_laser is called.
                if (fac.LaserRadiation.SkinIrradiations.Count > 0)
                {
                    fill_laser("облучение кожи", fac.LaserRadiation.SkinIrradiations, rm_num, rm_name);
                }

                if (fac.LaserRadiation.CorneaIrradiations.Count > 0)
                {
                    fill_laser("облучение роговицы", fac.LaserRadiation.CorneaIrradiations, rm_num, rm_name);
                }

                if (fac.LaserRadiation.RetinaIrradiations.Count > 0)
                {
                    fill_laser("облучение сетчатки глаза", fac.LaserRadiation.RetinaIrradiations, rm_num, rm_name);
                }
            }
        }

        /// <summary>
        /// Reads three dose-rate groups into "Ионизирующее излучение" rows. Unlike in ReadFac9,
        /// each group is skipped both when it is null and when it has no measuring places, and the
        /// value is the place's Value rather than GetMeasuringData.
        /// </summary>
        void ReadFac10(XFactor10 fac, string rm_num, string rm_name)
        {
            // The && short-circuits, so MeasuringPlaces is read only on a non-null group.
            if (fac.EffectiveDose != null && fac.EffectiveDose.MeasuringPlaces.Count > 0)
            {
                foreach (XMeasuringPlaceEmp mp in fac.EffectiveDose.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Ионизирующее излучение";

                    data.param = "Мощность амбиентной дозы внешнего излучения, мкЗв/ч";
                    data.zone = mp.Name;
                    data.value = mp.Value;

                    izm_data.Add(data);
                }
            }

            // The lens and skin-hand-foot groups follow the same guard and row pattern and differ
            // only in parameter text.
            if (fac.EquivalentDoseLens != null && fac.EquivalentDoseLens.MeasuringPlaces.Count > 0)
            {
                foreach (XMeasuringPlaceEmp mp in fac.EquivalentDoseLens.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Ионизирующее излучение";

                    data.param = "Мощность дозы в хрусталике глаза, мкЗв/ч";
                    data.zone = mp.Name;
                    data.value = mp.Value;

                    izm_data.Add(data);
                }
            }

            if (fac.EquivalentDoseSkinHandFoot != null && fac.EquivalentDoseSkinHandFoot.MeasuringPlaces.Count > 0)
            {
                foreach (XMeasuringPlaceEmp mp in fac.EquivalentDoseSkinHandFoot.MeasuringPlaces)
                {
                    xrep_doc_data5 data = new xrep_doc_data5();
                    data.rm_num = rm_num;
                    data.name = rm_name;
                    data.fac_name = "Ионизирующее излучение";

                    data.param = "Мощность дозы в коже, кистях и стопах, мкЗв/ч";
                    data.zone = mp.Name;
                    data.value = mp.Value;

                    izm_data.Add(data);
                }
            }
        }

        /// <summary>
        /// Turns each microclimate measuring place into up to five rows, one for each parameter
        /// that is present, so a place with only temperature and humidity set yields two rows zoned
        /// by the place name. The checks run in a fixed order, so the rows for a place come as
        /// temperature, air speed, humidity, thermal load index, then heat radiation.
        /// </summary>
        void ReadFac11(XFactor11 fac, string rm_num, string rm_name)
        {
            if (fac.MeasuringPlaces.Count > 0)
            {
                foreach (XMeasuringPlaceMicro mp in fac.MeasuringPlaces)
                {
                    // Null means the parameter was not recorded for this place, so its row is left
                    // out rather than written with an empty value.
                    if (mp.AirTemperature != null)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Микроклимат";

                        data.param = "Температура воздуха, гр.С";
                        data.zone = mp.Name;
                        // Only the parameter's Value goes into the row; the other members of the
                        // parameter object are not read here.
                        data.value = mp.AirTemperature.Value;

                        izm_data.Add(data);
                    }

                    if (mp.AirSpeed != null)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Микроклимат";

                        data.param = "Скорость воздуха, м/с";
                        data.zone = mp.Name;
                        data.value = mp.AirSpeed.Value;

                        izm_data.Add(data);
                    }

                    if (mp.AirHumidity != null)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Микроклимат";

                        data.param = "Относительная влажность, %";
                        data.zone = mp.Name;
                        data.value = mp.AirHumidity.Value;

                        izm_data.Add(data);
                    }

                    // The thermal load index is reported in degrees like the air temperature, but
                    // as a separate row with its own parameter text.
                    if (mp.ThermalLoadIndex != null)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Микроклимат";

                        data.param = "ТНС-индекс, гр.С";
                        data.zone = mp.Name;
                        data.value = mp.ThermalLoadIndex.Value;

                        izm_data.Add(data);
                    }

                    if (mp.HeatRadiationIntensity != null)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Микроклимат";

                        data.param = "Тепловое излучение, Вт/м2";
                        data.zone = mp.Name;
                        data.value = mp.HeatRadiationIntensity.Value;

                        izm_data.Add(data);
                    }

                }
            }
        }

        /// <summary>
        /// Same per-place pattern as ReadFac11, applied to the lighting factor. Each place gives up
        /// to five rows: general illumination, combined illumination total, the general part of
        /// combined lighting, direct glare and reflected glare; each parameter that is present adds
        /// one row.
        /// </summary>
        void ReadFac12(XFactor12 fac, string rm_num, string rm_name)
        {
            if (fac.MeasuringPlaces.Count > 0)
            {
                foreach (XMeasuringPlaceOsv mp in fac.MeasuringPlaces)
                {
                    if (mp.GeneralIllumination != null)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Световая среда";

                        data.param = "Освещенность рабочей поверхности (при общем освещении), Лк";
                        data.zone = mp.Name;
                        data.value = mp.GeneralIllumination.Value;

                        izm_data.Add(data);
                    }

                    // The combined total and its general part are separate rows, so a place under
                    // combined lighting usually shows both figures side by side.
                    if (mp.CombinedIlluminationTotal != null)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Световая среда";

                        data.param = "Освещенность рабочей поверхности (комб.), Лк";
                        data.zone = mp.Name;
                        data.value = mp.CombinedIlluminationTotal.Value;

                        izm_data.Add(data);
                    }

                    if (mp.CombinedIlluminationFromGeneral != null)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Световая среда";

                        data.param = "Освещенность рабочей поверхности (общее в составе комб.), Лк";
                        data.zone = mp.Name;
                        data.value = mp.CombinedIlluminationFromGeneral.Value;

                        izm_data.Add(data);
                    }

                    if (mp.DirectGlare != null)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Световая среда";

                        // The glare rows carry no unit in the parameter text, unlike the
                        // illumination rows above.
                        data.param = "Прямая блескость";
                        data.zone = mp.Name;
                        data.value = mp.DirectGlare.Value;

                        izm_data.Add(data);
                    }

                    if (mp.ReflectedGlare != null)
                    {
                        xrep_doc_data5 data = new xrep_doc_data5();
                        data.rm_num = rm_num;
                        data.name = rm_name;
                        data.fac_name = "Световая среда";

                        data.param = "Отраженная блескость";
                        data.zone = mp.Name;
                        data.value = mp.ReflectedGlare.Value;

                        izm_data.Add(data);
                    }
                }
            }
        }

        /// <summary>
        /// Work-heaviness indicators belong to the workplace as a whole, so every row gets the zone
        /// "-" instead of a measuring-place name. Each of the 26 indicators adds one row when it is
        /// non-null, in the fixed order of the checks. Twenty of them come in male and female
        /// pairs, which give separate rows marked "муж" or "жен" in the parameter text.
        /// </summary>
        void ReadFac13(XFactor13 fac, string rm_num, string rm_name)
        {
            // Three distance bands for dynamic load (under 1 m, 1 to 5 m and over 5 m), each split
            // by sex, give the first six possible rows.
            if (fac.WeightMovementLess1mMale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Физ.дин. нагрузка (на расстояние до 1 м) - муж, кгм";
                data.zone = "-";
                // Value is read only after the null check above, so an absent indicator never
                // throws here; the same holds for every indicator below.
                data.value = fac.WeightMovementLess1mMale.Value;

                izm_data.Add(data);
            }

            if (fac.WeightMovementLess1mFemale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Физ.дин. нагрузка (на расстояние до 1 м) - жен, кгм";
                data.zone = "-";
                data.value = fac.WeightMovementLess1mFemale.Value;

                izm_data.Add(data);
            }

            if (fac.WeightMovement1to5mMale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Физ.дин. нагрузка (на расстояние от 1 до 5 м) - муж, кгм";
                data.zone = "-";
                data.value = fac.WeightMovement1to5mMale.Value;

                izm_data.Add(data);
            }

            if (fac.WeightMovement1to5mFemale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Физ.дин. нагрузка (на расстояние от 1 до 5 м) - жен, кгм";
                data.zone = "-";
                data.value = fac.WeightMovement1to5mFemale.Value;

                izm_data.Add(data);
            }

            if (fac.WeightMovementMore5mMale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Физ.дин. нагрузка (на расстояние более 5 м) - муж, кгм";
                data.zone = "-";
                data.value = fac.WeightMovementMore5mMale.Value;

                izm_data.Add(data);
            }

            if (fac.WeightMovementMore5mFemale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Физ.дин. нагрузка (на расстояние более 5 м) - жен, кгм";
                data.zone = "-";
                data.value = fac.WeightMovementMore5mFemale.Value;

                izm_data.Add(data);
            }

            // Lifted mass is recorded twice: once for single lifting and once for constant
            // lifting, each split by sex.
            if (fac.SingleWeightLiftingMale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Масса груза разовое - муж, кг";
                data.zone = "-";
                data.value = fac.SingleWeightLiftingMale.Value;

                izm_data.Add(data);
            }

            if (fac.SingleWeightLiftingFemale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Масса груза разовое - жен, кг";
                data.zone = "-";
                data.value = fac.SingleWeightLiftingFemale.Value;

                izm_data.Add(data);
            }

            if (fac.ConstantWeightLiftingMale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Масса груза постоянно - муж, кг";
                data.zone = "-";
                data.value = fac.ConstantWeightLiftingMale.Value;

                izm_data.Add(data);
            }

            if (fac.ConstantWeightLiftingFemale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Масса груза постоянно - жен, кг";
                data.zone = "-";
                data.value = fac.ConstantWeightLiftingFemale.Value;

                izm_data.Add(data);
            }

            // Total lifted mass per hour is split by where the load is lifted from, the work
            // surface or the floor, and again by sex.
            if (fac.TotalWeightLiftingOffWorkSurfaceMale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Суммарная масса грузов за час (с рабочей поверхности) - муж, кг";
                data.zone = "-";
                data.value = fac.TotalWeightLiftingOffWorkSurfaceMale.Value;

                izm_data.Add(data);
            }

            if (fac.TotalWeightLiftingOffWorkSurfaceFemale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Суммарная масса грузов за час (с рабочей поверхности) - жен, кг";
                data.zone = "-";
                data.value = fac.TotalWeightLiftingOffWorkSurfaceFemale.Value;

                izm_data.Add(data);
            }

            if (fac.TotalWeightLiftingOffFlorMale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Суммарная масса грузов за час (с пола) - муж, кг";
                data.zone = "-";
                data.value = fac.TotalWeightLiftingOffFlorMale.Value;

                izm_data.Add(data);
            }

            if (fac.TotalWeightLiftingOffFlorFemale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Суммарная масса грузов за час (с пола) - жен, кг";
                data.zone = "-";
                data.value = fac.TotalWeightLiftingOffFlorFemale.Value;

                izm_data.Add(data);
            }

            // The two stereotypy indicators have no sex split and no unit in the parameter text.
            if (fac.MotorStereotypyLocalLoad != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Стереотипные рабочие движения (при локальной нагрузке)";
                data.zone = "-";
                data.value = fac.MotorStereotypyLocalLoad.Value;

                izm_data.Add(data);
            }

            if (fac.MotorStereotypyRegionalLoad != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Стереотипные рабочие движения (при региональной нагрузке)";
                data.zone = "-";
                data.value = fac.MotorStereotypyRegionalLoad.Value;

                izm_data.Add(data);
            }

            // Static load comes in three forms (one hand, two hands, with body muscles), each
            // split by sex, for six possible rows.
            if (fac.StaticalLoadOneHandMale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Статическая нагрузка одной рукой - муж, кгс";
                data.zone = "-";
                data.value = fac.StaticalLoadOneHandMale.Value;

                izm_data.Add(data);
            }

            if (fac.StaticalLoadOneHandFemale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Статическая нагрузка одной рукой - жен, кгс";
                data.zone = "-";
                data.value = fac.StaticalLoadOneHandFemale.Value;

                izm_data.Add(data);
            }

            if (fac.StaticalLoadTwoHandsMale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Статическая нагрузка двумя руками - муж, кгс";
                data.zone = "-";
                data.value = fac.StaticalLoadTwoHandsMale.Value;

                izm_data.Add(data);
            }

            if (fac.StaticalLoadTwoHandsFemale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Статическая нагрузка двумя руками - жен, кгс";
                data.zone = "-";
                data.value = fac.StaticalLoadTwoHandsFemale.Value;

                izm_data.Add(data);
            }

            if (fac.StaticalLoadBodyMale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Статическая нагрузка с участием мышц корпуса - муж, кгс";
                data.zone = "-";
                data.value = fac.StaticalLoadBodyMale.Value;

                izm_data.Add(data);
            }

            if (fac.StaticalLoadBodyFemale != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Статическая нагрузка с участием мышц корпуса - жен, кгс";
                data.zone = "-";
                data.value = fac.StaticalLoadBodyFemale.Value;

                izm_data.Add(data);
            }

            // The last four indicators have no sex split. Pose and body bending carry no unit,
            // while the two travel distances are given in km.
            if (fac.WorkingPose != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Рабочая поза";
                data.zone = "-";
                data.value = fac.WorkingPose.Value;

                izm_data.Add(data);
            }

            if (fac.BodyBending != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Наклоны корпуса";
                data.zone = "-";
                data.value = fac.BodyBending.Value;

                izm_data.Add(data);
            }

            if (fac.HorizontalTravelling != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Перемещение в пространстве (гор.), км";
                data.zone = "-";
                data.value = fac.HorizontalTravelling.Value;

                izm_data.Add(data);
            }

            if (fac.VerticalTravelling != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Тяжесть труда";

                data.param = "Перемещение в пространстве (верт.), км";
                data.zone = "-";
                data.value = fac.VerticalTravelling.Value;

                izm_data.Add(data);
            }
        }

        /// <summary>
        /// Work-intensity indicators, written as in ReadFac13: zone "-" and one row for each
        /// non-null indicator, up to 15 rows. The p433_ indicators come last. Two of them reuse the
        /// parameter texts of DangerousOperations and EspeciallyDangerousOperations, so when both
        /// members of such a pair are set, the table holds two rows with identical text, told apart
        /// only by their position.
        /// </summary>
        void ReadFac14(XFactor14 fac, string rm_num, string rm_name)
        {
            if (fac.SignalDensity != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                // Signal density is counted per hour of work, as the unit in the parameter text
                // shows.
                data.param = "Плотность сигналов за 1 час работы, ед";
                data.zone = "-";
                data.value = fac.SignalDensity.Value;

                izm_data.Add(data);
            }

            if (fac.ObjectsUnderControl != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Число производственных объектов одновременного наблюдения";
                data.zone = "-";
                data.value = fac.ObjectsUnderControl.Value;

                izm_data.Add(data);
            }

            if (fac.OpticalInstrumentUsage != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                // The optical-instrument and vocal-load indicators state their basis (share of the
                // shift, hours per week) in the parameter text, because no other column carries a
                // unit.
                data.param = "Работа с оптическими приборами (% времени смены)";
                data.zone = "-";
                data.value = fac.OpticalInstrumentUsage.Value;

                izm_data.Add(data);
            }

            if (fac.VocalLoad != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Нагрузка на голосовой аппарат (часов в неделю)";
                data.zone = "-";
                data.value = fac.VocalLoad.Value;

                izm_data.Add(data);
            }

            if (fac.OperationMonotony != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Число элементов для реализации простого задания";
                data.zone = "-";
                data.value = fac.OperationMonotony.Value;

                izm_data.Add(data);
            }

            if (fac.ControlMonotony != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                // Monotony and attention duration are reported as percentages, while the counts
                // around them are given without a unit.
                data.param = "Монотонность производственной обстановки, %";
                data.zone = "-";
                data.value = fac.ControlMonotony.Value;

                izm_data.Add(data);
            }

            if (fac.RaptAttentionTime != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Длительность сосредоточенного наблюдения, %";
                data.zone = "-";
                data.value = fac.RaptAttentionTime.Value;

                izm_data.Add(data);
            }

            if (fac.DangerousOperations != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Число разнотипных опасных операций";
                data.zone = "-";
                data.value = fac.DangerousOperations.Value;

                izm_data.Add(data);
            }

            if (fac.EspeciallyDangerousOperations != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Число разнотипных особо опасных операций";
                data.zone = "-";
                data.value = fac.EspeciallyDangerousOperations.Value;

                izm_data.Add(data);
            }

            if (fac.DangerousProcedures != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Количество опасных процедур";
                data.zone = "-";
                data.value = fac.DangerousProcedures.Value;

                izm_data.Add(data);
            }

            if (fac.EspeciallyDangerousProcedures != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Количество особо опасных процедур";
                data.zone = "-";
                data.value = fac.EspeciallyDangerousProcedures.Value;

                izm_data.Add(data);
            }

            // The first two p433_ indicators are durations linked to operations with explosives,
            // as their parameter texts state, and they have no counterpart earlier in the method.
            if (fac.p433_ExecutionDurationOfDangerousOperations != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Время выполнения опасных операций со взрывчатыми веществами";
                data.zone = "-";
                data.value = fac.p433_ExecutionDurationOfDangerousOperations.Value;

                izm_data.Add(data);
            }

            if (fac.p433_StayDurationInEspeciallyDangerousWorkingArea != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Время выполнения особо опасных операций со взрывчатыми веществами";
                data.zone = "-";
                data.value = fac.p433_StayDurationInEspeciallyDangerousWorkingArea.Value;

                izm_data.Add(data);
            }

            if (fac.p433_DangerousOperations != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Число разнотипных опасных операций";
                data.zone = "-";
                data.value = fac.p433_DangerousOperations.Value;

                izm_data.Add(data);
            }

            if (fac.p433_EspeciallyDangerousOperations != null)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Напряженность труда";

                data.param = "Число разнотипных особо опасных операций";
                data.zone = "-";
                data.value = fac.p433_EspeciallyDangerousOperations.Value;

                izm_data.Add(data);
            }
        }

        /// <summary>
        /// Adds one "Лазерное излучение" row for each irradiation in the list, with the caller's
        /// tissue label placed inside the parameter text. A row reports energy in J when
        /// EnergyValue is non-null, and power in W otherwise. The zone comes from the irradiation's
        /// MeasuringPlaceName, as these lists have no separate place objects.
        /// </summary>
        void fill_laser(string izl_name, List<XRadiation> Irradiations, string rm_num, string rm_name)
        {
            foreach (XRadiation irradiation in Irradiations)
            {
                xrep_doc_data5 data = new xrep_doc_data5();
                data.rm_num = rm_num;
                data.name = rm_name;
                data.fac_name = "Лазерное излучение";

                // Only null sends a row to the power branch, so a non-null EnergyValue, even an
                // empty one, produces an energy row. Example: with EnergyValue null and PowerValue
                // "0.5" under the skin label, the parameter reads "Мощность лазерного излучения
                // (облучение кожи), Вт" and the value is "0.5".
                if (irradiation.EnergyValue != null)
                {
                    data.param = "Энергия лазерного излучения (" + izl_name + "), Дж";
                    data.value = irradiation.EnergyValue;
                }
                else
                {
                    data.param = "Мощность лазерного излучения (" + izl_name + "), Вт";
                    data.value = irradiation.PowerValue;
                }

                // The zone is set after the branch and is the same for both, so the
                // energy-or-power choice only affects parameter and value.
                data.zone = irradiation.MeasuringPlaceName;
                izm_data.Add(data);
            }
        }

        /// <summary>
        /// Returns a display name for a chemical agent. The agent's Kod is looked up in the enzyme
        /// dictionary when type is exactly "Enzyme", and in the chemical dictionary otherwise. A
        /// found entry's Name replaces the code. When the lookup returns null, the code itself is
        /// returned, so an agent whose code is not in the dictionary shows up in ReadFac1 as that
        /// code followed by ", мг/м3".
        /// </summary>
        private string GetHimName(XChemicalAgent him)
        {
            // This default is kept whenever no dictionary entry is found.
            string r = him.Kod;

            matter m;
            // The match is exact and case-sensitive; any other type value, including null, goes to
            // the chemical dictionary.
            if (him.type == "Enzyme")
            {
                m = util.Dictionary.get_enzyme(him.Kod);
            }
            else
            {
                m = util.Dictionary.get_him(him.Kod);
            }

            if (m != null)
            {
                r = m.Name;
            }

            return r;
        }

        /// <summary>
        /// Returns "-" for any element, including null, without reading it.
        /// </summary>
        private string GetDate(XElement elt)
        {
            return "-";
        }
    }
}

/*
 * Builds the rows of a summary register of workplaces from one attestation and stores them in
 * rm_data.data. fill_data runs four passes in a fixed order: attested workplaces with
 * measurements, then similar workplaces, then declared ones, then ones where measurement is
 * impossible. Similar workplaces get no values of their own; each copies its class, compensations
 * and factor columns from a line already built, so the attested pass must run first. The private
 * helpers turn a pair of class strings into the higher one and a 0/1 flag into a yes/no string.
 */
using System.Collections.Generic;

namespace evrario.classes.reports
{
    class XReport2
    {
        public rm_data_cls rm_data { get; set; } //для сводного реестра итоговая информация по РМ

        /// <summary>
        /// rm_data is created here so that fill_data can assign its data list straight away without
        /// a null check.
        /// </summary>
        public XReport2()
        {
            rm_data = new rm_data_cls();
        }

        /// <summary>
        /// Picks the factor's class by comparing the two strings through util.Val and returning the
        /// one with the larger value. For example, if util.Val gives 3 for WorkingConditions and 2
        /// for WorkingConditionsPPE, the plain string is returned. On a tie the PPE string wins.
        /// </summary>
        private string getClass(XFactor factor)
        {
            string result = "-";
            if(util.Val(factor.WorkingConditions)>util.Val(factor.WorkingConditionsPPE))
            {
                result = factor.WorkingConditions;
            }
            else
            {
                result = factor.WorkingConditionsPPE;
            }
            return result;
        }

        /// <summary>
        /// Same rule as getClass, applied to the whole workplace. Its result becomes the line's
        /// overall class (kut).
        /// </summary>
        private string getClassEx(XWorkPlaceAttested rm)
        {
            string result = "-";
            if (util.Val(rm.WorkingConditions) > util.Val(rm.WorkingConditionsPPE))
            {
                result = rm.WorkingConditions;
            }
            else
            {
                result = rm.WorkingConditionsPPE;
            }
            return result;
        }

        /// <summary>
        /// Only exactly 1 maps to "Да". Every other value, including 0, 2 and negatives, gives
        /// "Нет".
        /// </summary>
        private string getYesNo(int param)
        {
            string result = "Нет";
            if(param == 1)
            {
                result = "Да";
            }
            return result;
        }

        public void fill_data(XAttestation Attestation)
        {
            // The list is replaced rather than appended to, so calling fill_data again rebuilds
            // the register instead of doubling it.
            rm_data.data = new List<xrep_doc_rm>();

            xrep_doc_rm line;
            // This pass has to come before the similar-workplace pass, because that pass looks up
            // and copies from the lines added here.
            foreach(XWorkPlaceAttested rm in Attestation.Enterprise.WorkPlaces.WorkPlacesAttested.RMs )
            {
                line = new xrep_doc_rm();
                line.rm_type = "Аттестованное (с измерениями)";
                // Only a flag of exactly 1 sets rm_decl. Otherwise the field is left at whatever a
                // new xrep_doc_rm holds.
                if(rm.WorkPlaceDeclared == 1)
                {
                    line.rm_decl = "Декларируется на основе СОУТ";
                }
                line.rm_num = rm.Id;
                line.rm_name = rm.Position;
                line.colrab = rm.WorkersQuantity;
                line.colwom = rm.WomansQuantity;
                line.kut = getClassEx(rm);
                line.dopl = getYesNo(rm.Compensations.PayIncrease.NeedToEstablish);
                line.otpusk = getYesNo(rm.Compensations.CompensatoryLeave.NeedToEstablish);
                line.week = getYesNo(rm.Compensations.HalfDay.NeedToEstablish);
                line.milk = getYesNo(rm.Compensations.Milk.NeedToEstablish);
                line.prof_pit = getYesNo(rm.Compensations.DieteticTherapy.NeedToEstablish);
                line.lpo = getYesNo(rm.Compensations.EarlyRetirement.NeedToEstablish);
                rm_data.data.Add(line);

                // A factor_id outside 1–14 matches no case and is ignored. If the same id appears
                // twice, the later factor overwrites the earlier column.
                foreach (XFactor factor in rm.Conditions.factors)
                {
                    switch (factor.factor_id)
                    {
                        case 1: line.factor1 = getClass(factor); break;
                        case 2: line.factor2 = getClass(factor); break;
                        case 3: line.factor3 = getClass(factor); break;
                        case 4: line.factor4 = getClass(factor); break;
                        case 5: line.factor5 = getClass(factor); break;
                        case 6: line.factor6 = getClass(factor); break;
                        case 7: line.factor8 = getClass(factor); break;
                        case 8: line.factor7 = getClass(factor); break;
                        case 9: line.factor9 = getClass(factor); break;
                        case 10: line.factor10 = getClass(factor); break;
                        case 11: line.factor11 = getClass(factor); break;
                        case 12: line.factor12 = getClass(factor); break;
                        case 13: line.factor13 = getClass(factor); break;
                        case 14: line.factor14 = getClass(factor); break;
                    }
                }
            }

            List<string> nums;
            xrep_doc_rm find_rm;
            foreach (XSimilarWorkPlace rm in Attestation.Enterprise.WorkPlaces.SimilarWorkPlaces.RMs)
            {
                // The similar workplace's id is turned into a list of numbers, and FindRM_ID
                // searches the lines collected so far. At this point those are the attested lines
                // plus any similar lines already added in this loop; declared and impossible lines
                // are added later.
                nums = Attestation.Enterprise.AnalGroups.FindAnalRMNums2(rm.Id);
                find_rm = rm_data.FindRM_ID(nums);
                // A similar workplace with no matching line is left out of the register entirely.
                if(find_rm != null)
                {
                    // Everything except identity, name and head counts is copied from the matched
                    // line. rm_decl is not copied.
                    xrep_doc_rm line2 = new xrep_doc_rm();
                    line2.rm_type = "Аналогичное без измерений";
                    line2.rm_num = rm.Id;
                    line2.rm_name = rm.Position;
                    line2.colrab = rm.WorkersQuantity;
                    line2.colwom = rm.WomansQuantity;
                    line2.kut = find_rm.kut;
                    line2.dopl = find_rm.dopl;
                    line2.otpusk = find_rm.otpusk;
                    line2.week = find_rm.week;
                    line2.milk = find_rm.milk;
                    line2.prof_pit = find_rm.prof_pit;
                    line2.lpo = find_rm.lpo;
                    line2.factor1 = find_rm.factor1;
                    line2.factor2 = find_rm.factor2;
                    line2.factor3 = find_rm.factor3;
                    line2.factor4 = find_rm.factor4;
                    line2.factor5 = find_rm.factor5;
                    line2.factor6 = find_rm.factor6;
                    line2.factor7 = find_rm.factor7;
                    line2.factor8 = find_rm.factor8;
                    line2.factor9 = find_rm.factor9;
                    line2.factor10 = find_rm.factor10;
                    line2.factor11 = find_rm.factor11;
                    line2.factor12 = find_rm.factor12;
                    line2.factor13 = find_rm.factor13;
                    line2.factor14 = find_rm.factor14;
                    rm_data.data.Add(line2);
                }
            }

            foreach (XWorkPlaceDeclared rm in Attestation.Enterprise.WorkPlaces.WorkPlacesDeclared.RMs)
            {
                xrep_doc_rm line2 = new xrep_doc_rm();
                line2.rm_type = "Декларируемое на основе идентификации";
                line2.rm_decl = "Декларируется на основе идентификации";
                line2.rm_num = rm.Id;
                line2.rm_name = rm.Position;
                line2.colrab = rm.WorkersQuantity;
                line2.colwom = rm.WomansQuantity;
                // Declared workplaces always get class "2", whatever their data holds.
                line2.kut = "2";
                // When Compensations is null, the six yes/no columns stay unset rather than being
                // written as "Нет".
                if(rm.Compensations!=null)
                {
                    line2.dopl = getYesNo(rm.Compensations.PayIncrease.NeedToEstablish);
                    line2.otpusk = getYesNo(rm.Compensations.CompensatoryLeave.NeedToEstablish);
                    line2.week = getYesNo(rm.Compensations.HalfDay.NeedToEstablish);
                    line2.milk = getYesNo(rm.Compensations.Milk.NeedToEstablish);
                    line2.prof_pit = getYesNo(rm.Compensations.DieteticTherapy.NeedToEstablish);
                    line2.lpo = getYesNo(rm.Compensations.EarlyRetirement.NeedToEstablish);
                }
                rm_data.data.Add(line2);
            }

            foreach (XWorkPlaceImpossible rm in Attestation.Enterprise.WorkPlaces.WorkPlacesImpossible.RMs)
            {
                xrep_doc_rm line2 = new xrep_doc_rm();
                line2.rm_type = "Невозможны измерения";
                line2.rm_num = rm.Id;
                line2.rm_name = rm.Position;
                line2.colrab = rm.WorkersQuantity;
                line2.colwom = rm.WomansQuantity;
                // Class is fixed at "4". No compensation or factor columns are filled for these
                // workplaces.
                line2.kut = "4";
                rm_data.data.Add(line2);
            }
        }
    }
}

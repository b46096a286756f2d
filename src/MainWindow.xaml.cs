/*
 * Main window of a viewer for two kinds of import file: an attestation XML document, which may
 * arrive packed as the first entry of a .sout zip archive, and a JSON protocol set read with
 * Newtonsoft.Json. Opening a file replaces either the Attestation model or the load2fgis model,
 * switches which tabs are visible and rebinds DataContext; for XML, load_ved then derives the
 * summary table from the parsed workplace lists. The analysis buttons fill a report object under
 * Attestation.Reports and bind it to a grid, the filter combo boxes narrow that grid's default
 * view, and the export buttons write a report's rows to a temp .xls through the Jet OLE DB
 * provider or to a temp .html file and open it with the shell. The JSON-side buttons edit
 * load2fgis in place across all its protocols and can save it back as JSON or into a copy of an
 * Excel template.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Data;
using System.IO;
using System.Diagnostics;
using System.Windows.Documents;
using evrario.classes.reports;
using evrario.classes;
using System.Windows.Controls;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Reflection;

using System.Xml.Schema;
using System.Windows.Controls.Primitives;


namespace evrario
{
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Model of the last XML file opened; loadXML replaces it with a fresh object on each load
        /// and publishes it through util.Attestation. The report, filter and export handlers read
        /// it without a null check, so they rely on an XML file having been loaded first.
        /// </summary>
        XAttestation Attestation;
        /// <summary>
        /// Model of the last JSON file opened, null until loadJSON succeeds once. The protocol
        /// editing buttons, the JSON save and the Excel template export all work on this same
        /// instance, so the edits made through those buttons are exactly what gets saved.
        /// </summary>
        Xload2fgis load2fgis;

        /// <summary>
        /// Reference dictionaries created with the window and filled once by loadXMLDic from four
        /// embedded XML resources; the same instance is handed to util.Dictionary, so every user of
        /// util sees what was loaded here.
        /// </summary>
        XDictionary Dictionary = new XDictionary();

        public MainWindow()
        {
            InitializeComponent();

            // The shared reference is set before loadXMLDic runs, so util.Dictionary already
            // points at the object being filled; if a resource fails, util still refers to this
            // partly filled instance with no_load set.
            util.Dictionary = Dictionary;

            loadXMLDic();

            util.del_locked_license();


        }


        /// <summary>
        /// Deletes every file in the temp extraction folder whose full path does not contain
        /// today's date written as yyyy-MM-dd, which is the stamp unzip_xml puts into each name; an
        /// extract named report_&lt;today&gt;_5_9.xml stays, one stamped with an earlier day is
        /// removed. The folder path is built with the same branch as in unzip_xml, so both methods
        /// agree on where extracts live. A file that cannot be deleted, for instance because it is
        /// still open, makes File.Delete throw out of this method.
        /// </summary>
        private void kill_old_files()
        {
            string dir = System.IO.Path.GetTempPath();

            // GetTempPath normally returns a path ending in a backslash, so the first branch is
            // the usual one; the second branch supplies the separator itself.
            if (dir.EndsWith(@"\"))
            {
                dir += @"dravodor_xml";
            }
            else
            {
                dir += @"\akot_xml";
            }

            if (Directory.Exists(dir))
            {
                foreach (var file in Directory.GetFiles(dir))
                {
                    // The test is a substring match on the whole path, so today's date anywhere in
                    // it, not only in the file name, keeps the file.
                    if (!file.Contains(DateTime.Now.ToString("yyyy-MM-dd")))
                    {
                        File.Delete(file);
                    }
                }
            }
        }


        //открыть XML файл
        private void open_xml(object sender, ExecutedRoutedEventArgs e)
        {
            // Configure open file dialog box

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".xml";
            // Three extensions are offered; the branches below dispatch on the extension of the
            // chosen name, not on which filter entry was selected.
            dlg.Filter = "XML documents (.xml)|*.xml|SOUT documents (.sout)|*.sout|JSON document (.json)|*.json";

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results 
            if (result == true)
            {
                // Open document 
                kill_old_files();

                // The name is lowercased so the extension tests also match .XML or .Sout; the
                // lowered path is then what gets opened, which works because Windows file lookups
                // ignore case.
                string filename = dlg.FileName.ToLower();
                // Both .xml and .sout end up in loadXML; a .sout file is first unpacked to a temp
                // .xml and that copy is loaded instead of the archive.
                if (filename.EndsWith(".xml") | filename.EndsWith(".sout"))
                {
                    if (filename.EndsWith(".sout"))
                    {
                        filename = unzip_xml(filename);
                        // Null means the archive could not be read or its first entry is not an
                        // .xml file; the window is left exactly as it was.
                        if (filename == null) return;
                    }

                    loadXML(filename);

                    // DataContext is cleared before the new model is assigned, so every binding
                    // first lets go of the previous model and then re-reads from the new one.
                    this.DataContext = null;
                    this.DataContext = Attestation;
                    // The document tabs appear with the general tab selected, while the factor
                    // document tab stays hidden until a factor link is clicked in
                    // OnHyperlinkClick.
                    tab_docs.Visibility = Visibility.Visible;
                    gen_tab.IsSelected = true;
                    factors_doc_tab.Visibility = Visibility.Collapsed;
                    // Both report load buttons disable themselves after one use, so they are
                    // enabled again here for the newly loaded file.
                    load_rep2_btn.IsEnabled = true;
                    load_rep3_btn.IsEnabled = true;
                }
                else if (filename.EndsWith(".json"))
                {
                    // Newtonsoft.Json.dll is looked for next to the executable. The check runs
                    // before loadJSON is called because that method's body refers to the library,
                    // and the runtime would fail while loading the method if the assembly were
                    // absent, before its own try block could report anything.
                    string Path = new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName + "\\Newtonsoft.Json.dll";

                    if (!File.Exists(Path))
                    {
                        util.MsgBox("Отсутствует файл " + Path + "!\nПарсинг JSON-файла невозможен.");
                        return;
                    }

                    loadJSON(filename);

                }
                else
                {
                    // Any other extension is rejected with a message and the current view is kept.
                    util.MsgBox("Не корректный файл!");
                }

                
            }
        }

        /// <summary>
        /// Loads a JSON file from a fixed folder, without the file dialog and without the library
        /// check that open_xml performs first.
        /// </summary>
        private void open_test2(object sender, RoutedEventArgs e)
        {
            loadJSON(@"c:\temp\Load2FgisData.json");
        }


        /// <summary>
        /// Extracts the first entry of a .sout zip archive into the temp extraction folder and
        /// returns the new file's path, or null. Only the first entry of the central directory is
        /// examined, and only when its name ends in .xml in any case; an archive whose first entry
        /// is something else returns null with no message, while an archive that cannot be read
        /// shows a message and returns null.
        /// </summary>
        private string unzip_xml(string fileInput)
        {
            string fileOutput = null;

            string dir = System.IO.Path.GetTempPath();

            if (dir.EndsWith(@"\"))
            {
                dir += @"dravodor_xml";
            }
            else
            {
                dir += @"\akot_xml";
            }

            // The folder is created here on first use; kill_old_files only cleans it when it
            // already exists.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // The name carries the date plus the current minute and second without zero padding:
            // an extract made at 14:05:09 becomes report_<date>_5_9.xml. The date part is what
            // lets kill_old_files keep today's extracts.
            string filename_out = dir+"\\report_" + DateTime.Now.ToString("yyyy-MM-dd") + "_" + DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString() + ".xml";

            SplashScreen ss = new SplashScreen("res/arc.png");
            // Show(false) turns off automatic closing, so the splash stays up until Close is
            // called below, which happens on the success path, on the null path and after the
            // catch.
            ss.Show(false);

            try
            {
                // The archive is opened read-only and released by the using block before the
                // splash closes and the path is returned.
                using (System.IO.Compression.ZipStorer zip = System.IO.Compression.ZipStorer.Open(fileInput, FileAccess.Read))
                {
                    // Read the central directory collection
                    List<System.IO.Compression.ZipStorer.ZipFileEntry> entries = zip.ReadCentralDir();

                    // Look for the desired file
                    if (entries.Count > 0 && entries[0].FilenameInZip.ToLower().EndsWith(".xml"))
                    {
                        
                        // ExtractFile writes the entry to the stamped path; fileOutput is set only
                        // after it returns, so an exception during extraction still yields null.
                        zip.ExtractFile(entries[0], filename_out);

                        fileOutput = filename_out;
                    }
                }
            }
            catch (Exception)
            {
                util.MsgBox("Не корректный архив!");
                fileOutput = null;
            }
            // Close takes a fade-out duration: 0.005 minutes is 0.3 seconds.
            ss.Close(TimeSpan.FromMinutes(0.005));

            return fileOutput;
        }


        //закрыть окно
        private void close_wnd(object sender, RoutedEventArgs e)
        {
            // Shutting down the application, not just closing this window, also ends non-modal
            // windows such as the one opened by MenuItem_Click.
            App.Current.Shutdown();
        }


        /// <summary>
        /// Loads the clicked factor on demand and shows its document in the hidden factor tab. The
        /// row comes from the grid selection, so the click must first have selected the row. Only a
        /// factor that load_kut marked for viewing (Action) is opened.
        /// </summary>
        private void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            XFactor factor = factors_grid.SelectedItem as XFactor;
            if (factor != null && factor.Action != null)
            {
                factor.load();

                factors_doc.Document = factor.getXAML();

                factors_doc_tab.Visibility = Visibility.Visible;
                factors_doc_tab.IsSelected = true;
            }

        }



        /// <summary>
        /// Replaces load2fgis with the deserialized file. The instance made with new is discarded.
        /// The XML-only tabs are hidden, and this object becomes the DataContext for the protocol
        /// grids. A file that cannot be read or parsed is reported, and the view stays as it was.
        /// </summary>
        private void loadJSON(string filename)
        {
            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            Xload2fgis shown = load2fgis;
            load2fgis = new Xload2fgis();
            try
            {
                string json_data = File.ReadAllText(filename);

                // DeserializeObject maps the JSON members onto Xload2fgis by name; a read error
                // and a parse error both end in the same catch.
                load2fgis = Newtonsoft.Json.JsonConvert.DeserializeObject<Xload2fgis>(json_data);
            }
            catch (Exception)
            {
                // The protocols on screen stay, and so does the object their buttons save.
                load2fgis = shown;
                util.MsgBox("Не удается загрузить JSON-содержимое!");
                // 0.01 minutes gives a 0.6 second fade; the splash is closed on this path too
                // because Show(false) disabled automatic closing.
                ss.Close(TimeSpan.FromMinutes(0.01));
                return;
            }

            tab_docs.Visibility = Visibility.Visible;
            SetVisibilityLoad2fgis();

            this.DataContext = load2fgis;

            ss.Close(TimeSpan.FromMinutes(0.01));

            Title = "Просмотр файла импорта JSON для сервиса load2fgis.com";
        }


        //отобразить необходимые закладки
        private void SetVisibilityLoad2fgis()
        {
            // Mirror of the tab block at the top of loadXML: every tab collapsed here is made
            // visible there and the load2fgis tab is handled the other way round, so a new tab has
            // to be added to both lists for the switch between XML and JSON files to stay
            // consistent.
            gen_tab.Visibility = Visibility.Collapsed;
            org_sout_tab.Visibility = Visibility.Collapsed;
            lab_sout_tab.Visibility = Visibility.Collapsed;
            lab_sout_outer_tab.Visibility = Visibility.Collapsed;
            rbtd_tab.Visibility = Visibility.Collapsed;
            ved_tab.Visibility = Visibility.Collapsed;
            rm_tab.Visibility = Visibility.Collapsed;
            factors_doc_tab.Visibility = Visibility.Collapsed;
            rep_tab.Visibility = Visibility.Collapsed;

            load2fgis_tab.Visibility = Visibility.Visible;
            load2fgis_tab.IsSelected = true;

        }

        /// <summary>
        /// Parses an attestation XML file into a fresh XAttestation by walking the direct children
        /// of the first Attestation element and handing each known child to its loader; unknown
        /// children are skipped. After the walk, load_ved derives the summary counts, which needs
        /// the Enterprise workplace lists to be complete. A file that cannot be parsed, or that has
        /// no Attestation element, shows a message and stops before any section is loaded.
        /// </summary>
        private void loadXML(string filename)
        {
            // Tabs are switched before parsing starts, so the XML tab layout is shown even when
            // the load then stops with an error.
            gen_tab.Visibility = Visibility.Visible;
            org_sout_tab.Visibility = Visibility.Visible;
            lab_sout_tab.Visibility = Visibility.Visible;
            lab_sout_outer_tab.Visibility = Visibility.Visible;
            rbtd_tab.Visibility = Visibility.Visible;
            ved_tab.Visibility = Visibility.Visible;
            rm_tab.Visibility = Visibility.Visible;
            factors_doc_tab.Visibility = Visibility.Visible;
            rep_tab.Visibility = Visibility.Visible;
            load2fgis_tab.Visibility = Visibility.Collapsed;

            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            // A new model is created and published to util before parsing, so util.Attestation
            // never refers to the previous file's model once this method has started.
            Attestation = new XAttestation();

            util.Attestation = Attestation;

            XDocument doc;

            try
            {
                // XDocument.Load throws for a missing file and for malformed XML alike; both are
                // reported with the same message.
                doc = XDocument.Load(filename);
            }
            catch (Exception)
            {
                util.MsgBox("Не удается загрузить XML-содержимое!");
                ss.Close(TimeSpan.FromMinutes(0.01));
                return;
            }

            // The // axis finds the first Attestation element at any depth, so the element does
            // not have to be the document root.
            XElement Root = doc.XPathSelectElement("//Attestation");

            if (Root == null)
            {
                util.MsgBox("Не удается распознать документ для ФГИС СОУТ!");
                ss.Close(TimeSpan.FromMinutes(0.01));
                return;
            }

            string name;

            // Only direct children are matched, by their name as text; XName.ToString puts a
            // namespace in braces before the local name, so namespaced elements match no case and
            // are skipped.
            foreach (XElement item in Root.Elements())
            {
                name = item.Name.ToString();

                switch (name)
                {
                    case "FileInfo":

                        loadFileInfo(item);

                        break;

                    case "SoutId":

                        // SoutId and Date are copied as text without any parsing or validation.
                        Attestation.SoutID = item.Value;

                        break;

                    case "Date":

                        Attestation.Date = item.Value;

                        break;

                    case "WorkPlacesQuantity":

                        // An empty or non-numeric value counts as 0. The same value also feeds
                        // the "all workplaces" row of the summary table.
                        Attestation.WorkPlacesQuantity = XWorkPlace.ToInt(item.Value);

                        Attestation.ved_data.rm_all.col_rm = XWorkPlace.ToInt(item.Value);

                        break;

                    case "WorkPlacesAttested":

                        Attestation.WorkPlacesAttested = XWorkPlace.ToInt(item.Value);

                        break;

                    case "Region":

                        // Region is converted with the same ToInt helper, so a non-numeric region
                        // code is stored as 0.
                        Attestation.Region = XWorkPlace.ToInt(item.Value);

                        break;

                    case "ProductionControlProtocol":

                        Attestation.ProductionControlProtocol = item.Value;

                        break;

                    case "Committee":

                        Attestation.Committee.load(item);

                        // This grid is bound directly to the loaded collection rather than through
                        // DataContext, so it is rebound on each load that contains a Committee
                        // element.
                        com_grid.ItemsSource = Attestation.Committee.All;

                        break;

                    case "AttestationOrganization":

                        Attestation.AttestationOrganization.load(item);

                        workers_grid.ItemsSource = Attestation.AttestationOrganization.All;

                        // The measuring tools grid takes its list from the organization's own
                        // laboratory; outer laboratories are gathered separately in the Laboratory
                        // case.
                        si_grid.ItemsSource = Attestation.AttestationOrganization.Laboratory.MeasuringTools;

                        break;

                    case "Laboratory":

                        // Each Laboratory element becomes its own XLaboratory appended to
                        // OuterLaboratories, so repeated elements accumulate, whereas for the
                        // scalar cases above a repeated element simply overwrites and the last
                        // value wins.
                        XLaboratory olab = new XLaboratory();

                        olab.load(item);

                        Attestation.OuterLaboratories.Add(olab);

                        break;

                    case "Enterprise":

                        // Enterprise holds the four workplace lists that load_ved reads after the
                        // loop.
                        Attestation.Enterprise.load(item);

                        break;
                }

            }

            // The splash is closed before load_ved runs; the summary is computed without it.
            ss.Close(TimeSpan.FromMinutes(0.01));

            load_ved();

            Title = "Просмотр файла импорта XML для ФГИС СОУТ";
            
        }


        //загрузка итоговых данных для ведомости
        private void load_ved()
        {
            //рабочие места
            var similar = Attestation.Enterprise.WorkPlaces.SimilarWorkPlaces.RMs;
            // The summary table is built from four workplace lists: similar, declared, impossible
            // and attested. Each row gets a workplace count and sums of WorkersQuantity,
            // WomansQuantity, TeenagersQuantity and InvalidsQuantity. Classes are compared as
            // exact strings, so a WorkingConditionsSum other than "1", "2", "3.1" to "3.4" or "4"
            // is counted only in rm_sout. rm_all is not set here; loadXML fills it from
            // WorkPlacesQuantity.
            var declared = Attestation.Enterprise.WorkPlaces.WorkPlacesDeclared.RMs;
            var impossible = Attestation.Enterprise.WorkPlaces.WorkPlacesImpossible.RMs;
            var attested = Attestation.Enterprise.WorkPlaces.WorkPlacesAttested.RMs;


            // rm_sout counts every workplace in all four lists regardless of class. Example: two
            // similar workplaces of class "2" with 3 and 4 workers, one declared with 5 and one
            // attested of class "3.2" with 6 give col_rm 2 + 1 + 0 + 1 = 4 and col_rab 3 + 4 + 5 +
            // 6 = 18.
            Attestation.ved_data.rm_sout.col_rm = similar.Count() + declared.Count() + impossible.Count() + attested.Count();
            Attestation.ved_data.rm_sout.col_rab = similar.Sum(m => m.WorkersQuantity) + declared.Sum(m => m.WorkersQuantity) + impossible.Sum(m => m.WorkersQuantity) + attested.Sum(m => m.WorkersQuantity);
            Attestation.ved_data.rm_sout.col_wom = similar.Sum(m => m.WomansQuantity) + declared.Sum(m => m.WomansQuantity) + impossible.Sum(m => m.WomansQuantity) + attested.Sum(m => m.WomansQuantity);
            Attestation.ved_data.rm_sout.col_18 = similar.Sum(m => m.TeenagersQuantity) + declared.Sum(m => m.TeenagersQuantity) + impossible.Sum(m => m.TeenagersQuantity) + attested.Sum(m => m.TeenagersQuantity);
            Attestation.ved_data.rm_sout.col_inv = similar.Sum(m => m.InvalidsQuantity) + declared.Sum(m => m.InvalidsQuantity) + impossible.Sum(m => m.InvalidsQuantity) + attested.Sum(m => m.InvalidsQuantity);

            // Class rows take only similar and attested workplaces whose WorkingConditionsSum
            // equals that row's class; rm_1 is the first of them and has no extra list.
            Attestation.ved_data.rm_1.col_rm = similar.Where(m => m.WorkingConditionsSum == "1").Count() + attested.Where(m => m.WorkingConditionsSum == "1").Count();
            Attestation.ved_data.rm_1.col_rab = similar.Where(m => m.WorkingConditionsSum == "1").Sum(m => m.WorkersQuantity) + attested.Where(m => m.WorkingConditionsSum == "1").Sum(m => m.WorkersQuantity);
            Attestation.ved_data.rm_1.col_wom = similar.Where(m => m.WorkingConditionsSum == "1").Sum(m => m.WomansQuantity) + attested.Where(m => m.WorkingConditionsSum == "1").Sum(m => m.WomansQuantity);
            Attestation.ved_data.rm_1.col_18 = similar.Where(m => m.WorkingConditionsSum == "1").Sum(m => m.TeenagersQuantity) + attested.Where(m => m.WorkingConditionsSum == "1").Sum(m => m.TeenagersQuantity);
            Attestation.ved_data.rm_1.col_inv = similar.Where(m => m.WorkingConditionsSum == "1").Sum(m => m.InvalidsQuantity) + attested.Where(m => m.WorkingConditionsSum == "1").Sum(m => m.InvalidsQuantity);

            // rm_2 also adds every declared workplace, whatever its class field holds. In the
            // example above rm_2 gets the two similar ones plus the declared one, col_rm 3 and
            // col_rab 3 + 4 + 5 = 12, while rm_32 gets only the attested one with col_rm 1 and
            // col_rab 6.
            Attestation.ved_data.rm_2.col_rm = similar.Where(m => m.WorkingConditionsSum == "2").Count() + attested.Where(m => m.WorkingConditionsSum == "2").Count() + declared.Count();
            Attestation.ved_data.rm_2.col_rab = similar.Where(m => m.WorkingConditionsSum == "2").Sum(m => m.WorkersQuantity) + attested.Where(m => m.WorkingConditionsSum == "2").Sum(m => m.WorkersQuantity) + declared.Sum(m => m.WorkersQuantity);
            Attestation.ved_data.rm_2.col_wom = similar.Where(m => m.WorkingConditionsSum == "2").Sum(m => m.WomansQuantity) + attested.Where(m => m.WorkingConditionsSum == "2").Sum(m => m.WomansQuantity) + declared.Sum(m => m.WomansQuantity);
            Attestation.ved_data.rm_2.col_18 = similar.Where(m => m.WorkingConditionsSum == "2").Sum(m => m.TeenagersQuantity) + attested.Where(m => m.WorkingConditionsSum == "2").Sum(m => m.TeenagersQuantity) + declared.Sum(m => m.TeenagersQuantity);
            Attestation.ved_data.rm_2.col_inv = similar.Where(m => m.WorkingConditionsSum == "2").Sum(m => m.InvalidsQuantity) + attested.Where(m => m.WorkingConditionsSum == "2").Sum(m => m.InvalidsQuantity) + declared.Sum(m => m.InvalidsQuantity);

            // Rows rm_31 to rm_34 follow the plain class-row pattern, similar plus attested only.
            Attestation.ved_data.rm_31.col_rm = similar.Where(m => m.WorkingConditionsSum == "3.1").Count() + attested.Where(m => m.WorkingConditionsSum == "3.1").Count();
            Attestation.ved_data.rm_31.col_rab = similar.Where(m => m.WorkingConditionsSum == "3.1").Sum(m => m.WorkersQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.1").Sum(m => m.WorkersQuantity);
            Attestation.ved_data.rm_31.col_wom = similar.Where(m => m.WorkingConditionsSum == "3.1").Sum(m => m.WomansQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.1").Sum(m => m.WomansQuantity);
            Attestation.ved_data.rm_31.col_18 = similar.Where(m => m.WorkingConditionsSum == "3.1").Sum(m => m.TeenagersQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.1").Sum(m => m.TeenagersQuantity);
            Attestation.ved_data.rm_31.col_inv = similar.Where(m => m.WorkingConditionsSum == "3.1").Sum(m => m.InvalidsQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.1").Sum(m => m.InvalidsQuantity);

            Attestation.ved_data.rm_32.col_rm = similar.Where(m => m.WorkingConditionsSum == "3.2").Count() + attested.Where(m => m.WorkingConditionsSum == "3.2").Count();
            Attestation.ved_data.rm_32.col_rab = similar.Where(m => m.WorkingConditionsSum == "3.2").Sum(m => m.WorkersQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.2").Sum(m => m.WorkersQuantity);
            Attestation.ved_data.rm_32.col_wom = similar.Where(m => m.WorkingConditionsSum == "3.2").Sum(m => m.WomansQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.2").Sum(m => m.WomansQuantity);
            Attestation.ved_data.rm_32.col_18 = similar.Where(m => m.WorkingConditionsSum == "3.2").Sum(m => m.TeenagersQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.2").Sum(m => m.TeenagersQuantity);
            Attestation.ved_data.rm_32.col_inv = similar.Where(m => m.WorkingConditionsSum == "3.2").Sum(m => m.InvalidsQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.2").Sum(m => m.InvalidsQuantity);

            Attestation.ved_data.rm_33.col_rm = similar.Where(m => m.WorkingConditionsSum == "3.3").Count() + attested.Where(m => m.WorkingConditionsSum == "3.3").Count();
            Attestation.ved_data.rm_33.col_rab = similar.Where(m => m.WorkingConditionsSum == "3.3").Sum(m => m.WorkersQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.3").Sum(m => m.WorkersQuantity);
            Attestation.ved_data.rm_33.col_wom = similar.Where(m => m.WorkingConditionsSum == "3.3").Sum(m => m.WomansQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.3").Sum(m => m.WomansQuantity);
            Attestation.ved_data.rm_33.col_18 = similar.Where(m => m.WorkingConditionsSum == "3.3").Sum(m => m.TeenagersQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.3").Sum(m => m.TeenagersQuantity);
            Attestation.ved_data.rm_33.col_inv = similar.Where(m => m.WorkingConditionsSum == "3.3").Sum(m => m.InvalidsQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.3").Sum(m => m.InvalidsQuantity);

            Attestation.ved_data.rm_34.col_rm = similar.Where(m => m.WorkingConditionsSum == "3.4").Count() + attested.Where(m => m.WorkingConditionsSum == "3.4").Count();
            Attestation.ved_data.rm_34.col_rab = similar.Where(m => m.WorkingConditionsSum == "3.4").Sum(m => m.WorkersQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.4").Sum(m => m.WorkersQuantity);
            Attestation.ved_data.rm_34.col_wom = similar.Where(m => m.WorkingConditionsSum == "3.4").Sum(m => m.WomansQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.4").Sum(m => m.WomansQuantity);
            Attestation.ved_data.rm_34.col_18 = similar.Where(m => m.WorkingConditionsSum == "3.4").Sum(m => m.TeenagersQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.4").Sum(m => m.TeenagersQuantity);
            Attestation.ved_data.rm_34.col_inv = similar.Where(m => m.WorkingConditionsSum == "3.4").Sum(m => m.InvalidsQuantity) + attested.Where(m => m.WorkingConditionsSum == "3.4").Sum(m => m.InvalidsQuantity);

            // rm_4 adds every impossible workplace regardless of its class. When every similar and
            // attested workplace carries one of the six listed classes, rows rm_1 to rm_4 add up
            // to rm_sout, as in the example: 3 + 1 = 4 workplaces and 12 + 6 = 18 workers.
            Attestation.ved_data.rm_4.col_rm = similar.Where(m => m.WorkingConditionsSum == "4").Count() + attested.Where(m => m.WorkingConditionsSum == "4").Count() + impossible.Count();
            Attestation.ved_data.rm_4.col_rab = similar.Where(m => m.WorkingConditionsSum == "4").Sum(m => m.WorkersQuantity) + attested.Where(m => m.WorkingConditionsSum == "4").Sum(m => m.WorkersQuantity) + impossible.Sum(m => m.WorkersQuantity);
            Attestation.ved_data.rm_4.col_wom = similar.Where(m => m.WorkingConditionsSum == "4").Sum(m => m.WomansQuantity) + attested.Where(m => m.WorkingConditionsSum == "4").Sum(m => m.WomansQuantity) + impossible.Sum(m => m.WomansQuantity);
            Attestation.ved_data.rm_4.col_18 = similar.Where(m => m.WorkingConditionsSum == "4").Sum(m => m.TeenagersQuantity) + attested.Where(m => m.WorkingConditionsSum == "4").Sum(m => m.TeenagersQuantity) + impossible.Sum(m => m.TeenagersQuantity);
            Attestation.ved_data.rm_4.col_inv = similar.Where(m => m.WorkingConditionsSum == "4").Sum(m => m.InvalidsQuantity) + attested.Where(m => m.WorkingConditionsSum == "4").Sum(m => m.InvalidsQuantity) + impossible.Sum(m => m.InvalidsQuantity);


        }


        /// <summary>
        /// Copies the three known FileInfo children as text into Attestation.FileInfo; other
        /// children are ignored and a repeated child overwrites the earlier value. It relies on
        /// loadXML having created Attestation before the walk.
        /// </summary>
        private void loadFileInfo(XElement FileInfo)
        {
            string name;

            foreach (XElement item in FileInfo.Elements())
            {
                name = item.Name.ToString();

                switch (name)
                {
                    case "SchemeVersion":
                        Attestation.FileInfo.SchemeVersion = item.Value;
                        break;

                    case "DataSource":
                        Attestation.FileInfo.DataSource = item.Value;
                        break;

                    case "CreatedDate":
                        Attestation.FileInfo.CreatedDate = item.Value;
                        break;
                }
            }

        }

        // загрузка словарей
        private void loadXMLDic()
        {
            // Fills Dictionary from four embedded XML resources, each under its own index 0 to 3
            // in the order they are parsed. One try covers all four, so a failure in any parse or
            // load skips the remaining resources, leaves the earlier ones loaded and marks the
            // whole dictionary with no_load before showing a message.
            XDocument xdoc;

            try
            {
                xdoc = XDocument.Parse(evrario.Properties.Resources.him);

                Dictionary.load(xdoc, 0);

                xdoc = XDocument.Parse(evrario.Properties.Resources.apfd);

                Dictionary.load(xdoc, 1);

                xdoc = XDocument.Parse(evrario.Properties.Resources.enzyme);

                Dictionary.load(xdoc, 2);

                xdoc = XDocument.Parse(evrario.Properties.Resources.rn);

                Dictionary.load(xdoc, 3);

            }
            catch (Exception)
            {
                Dictionary.no_load = true;
                util.MsgBox("Не корректно загружен справочник хим.веществ!");
            }
        }


        /// <summary>
        /// Loads report.xml from a fixed folder and applies the same view steps as open_xml after
        /// loading, without the temp-folder cleanup and without clearing DataContext first.
        /// </summary>
        private void open_test(object sender, RoutedEventArgs e)
        {
            if (File.Exists(@"c:\temp\report.xml"))
            {
                loadXML(@"c:\temp\report.xml");

                this.DataContext = Attestation;
                tab_docs.Visibility = Visibility.Visible;
                gen_tab.IsSelected = true;
                factors_doc_tab.Visibility = Visibility.Collapsed;

                load_rep2_btn.IsEnabled = true;
                load_rep3_btn.IsEnabled = true;
            }
            else
            {
                util.MsgBox("Файл не найден!");
            }
        }


        //при выборе РМ
        private void main_tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

            // Only an XWorkPlace selection shows the workplace panel; selecting any other kind of
            // tree node, or clearing the selection, hides it. Hidden keeps the panel's layout
            // space, unlike Collapsed.
            XWorkPlace WP = main_tree.SelectedItem as XWorkPlace;
            if (WP != null)
            {
                if (RMStackPanel.Visibility != Visibility.Visible)
                {
                    RMStackPanel.Visibility = Visibility.Visible;
                }
            }
            else
            {
                RMStackPanel.Visibility = Visibility.Hidden;
            }

        }


        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Opens a non-modal progress window whose bar width is animated from 120 to 300 over 5
            // seconds and back again, repeating forever, so one full cycle takes 10 seconds;
            // nothing in this method closes the window.
            var dialog = new progress_wnd();

            var animation = new DoubleAnimation(
                       120, 300, TimeSpan.FromSeconds(5));
            animation.RepeatBehavior = RepeatBehavior.Forever;
            animation.AutoReverse = true;
            dialog.progress.BeginAnimation(
                Grid.WidthProperty, animation);
            dialog.Show();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Closing the main window ends the whole application, including any non-modal window
            // that is still open.
            App.Current.Shutdown();
        }



        private void anal4_btn_Click(object sender, RoutedEventArgs e)
        {
            // Builds report 4 from the loaded attestation while the splash is shown, then offers
            // its report types in rep_type4, which is enabled only after this has run.
            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            Attestation.Reports.Report4.fill_data(Attestation);

            rep_type4.ItemsSource = Attestation.Reports.Report4.rep_types;

            ss.Close(TimeSpan.FromMinutes(0.005));

            rep_type4.IsEnabled = true;
        }

        private void anal5_btn_Click(object sender, RoutedEventArgs e)
        {
            // Fills report 5 and binds its measurement rows straight to the grid; the factor
            // filter list comes from the same report object, so its entries belong to the rows
            // just loaded.
            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            Attestation.Reports.Report5.fill_data(Attestation);

            report5_grid.ItemsSource = Attestation.Reports.Report5.izm_data;

            ss.Close(TimeSpan.FromMinutes(0.005));

            report5_grid.IsEnabled = true;

            //закинуть факторы в комбобокс
            filter_factor5.ItemsSource = Attestation.Reports.Report5.FilterFactors;

        }

        //кнопка анализа
        private void anal_btn_Click(object sender, RoutedEventArgs e)
        {

            // Builds report 1 from the loaded attestation and offers its report types in rep_type,
            // which is enabled only after this has run.
            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            Attestation.Reports.Report1.fill_data(Attestation);

            rep_type.ItemsSource = Attestation.Reports.Report1.rep_types;

            ss.Close(TimeSpan.FromMinutes(0.005));

            rep_type.IsEnabled = true;
        }


        //фильтр по фактору
        private void filter_factor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Every filter handler takes two steps: store the combo's selection in the report,
            // then install a predicate on the grid's default collection view that asks the report
            // whether a row passes. Assigning Filter refreshes the view at once, and the grid's
            // Items, which the exports iterate, then hold only passing rows. A selection that is
            // not a string, including no selection after a reset, is stored as null.
            ComboBox combobox = sender as ComboBox;

            Attestation.Reports.Report1.FilterFactor = combobox.SelectedItem as string;

            // GetDefaultView returns the one view shared by every control bound to the same source
            // collection, so the filter applies to all of them.
            ICollectionView dataView = CollectionViewSource.GetDefaultView(report1_grid.ItemsSource);

            dataView.Filter = m =>
            {
                xrep_doc_data dataSource = m as xrep_doc_data;
                // The row decision is left entirely to Report1.Filter, which is evaluated for each
                // row when the view refreshes and reads whatever filter values the report holds at
                // that moment.
                return Attestation.Reports.Report1.Filter(dataSource);
            };
        }

        //фильтр по ФГИС факт
        private void filter_factor4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            ComboBox combobox = sender as ComboBox;

            // Same pattern as filter_factor_SelectionChanged, for the report 4 factor filter;
            // report 4 rows are xrep_doc_data2.
            Attestation.Reports.Report4.FilterFactor = combobox.SelectedItem as string;

            ICollectionView dataView = CollectionViewSource.GetDefaultView(report4_grid.ItemsSource);

            dataView.Filter = m =>
            {
                xrep_doc_data2 dataSource = m as xrep_doc_data2;
                return Attestation.Reports.Report4.Filter(dataSource);
            };
        }

        private void filter_factor5_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;

            // Same pattern for the single report 5 filter; its rows are xrep_doc_data5.
            Attestation.Reports.Report5.FilterFactor = combobox.SelectedItem as string;

            ICollectionView dataView = CollectionViewSource.GetDefaultView(report5_grid.ItemsSource);

            dataView.Filter = m =>
            {
                xrep_doc_data5 dataSource = m as xrep_doc_data5;
                return Attestation.Reports.Report5.Filter(dataSource);
            };
        }

        //фильтр по ФГИС дата
        private void filter_date4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            ComboBox combobox = sender as ComboBox;

            // Same pattern for the report 4 date filter, which shares the view and the predicate
            // with the factor and FilterAny filters.
            Attestation.Reports.Report4.FilterDate = combobox.SelectedItem as string;

            ICollectionView dataView = CollectionViewSource.GetDefaultView(report4_grid.ItemsSource);

            dataView.Filter = m =>
            {
                xrep_doc_data2 dataSource = m as xrep_doc_data2;
                return Attestation.Reports.Report4.Filter(dataSource);
            };
        }

        //фильтр по НД
        private void filter_nd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            ComboBox combobox = sender as ComboBox;

            // Same pattern for the report 1 FilterND value, on the same view as the factor filter.
            Attestation.Reports.Report1.FilterND = combobox.SelectedItem as string;

            ICollectionView dataView = CollectionViewSource.GetDefaultView(report1_grid.ItemsSource);

            dataView.Filter = m =>
            {
                xrep_doc_data dataSource = m as xrep_doc_data;
                return Attestation.Reports.Report1.Filter(dataSource);
            };
        }


        //фильтр по сведениям
        private void filter_any_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            ComboBox combobox = sender as ComboBox;

            // Same pattern for the report 4 FilterAny value.
            Attestation.Reports.Report4.FilterAny = combobox.SelectedItem as string;

            ICollectionView dataView = CollectionViewSource.GetDefaultView(report4_grid.ItemsSource);

            dataView.Filter = m =>
            {
                xrep_doc_data2 dataSource = m as xrep_doc_data2;
                return Attestation.Reports.Report4.Filter(dataSource);
            };
        }


        //сбросить фильтры по ND и Factor
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting SelectedIndex to -1 raises SelectionChanged on each combo that had a
            // selection, and those handlers store null and reapply the view filter; a combo
            // already at -1 raises nothing and needs nothing.
            filter_factor.SelectedIndex = -1;
            filter_nd.SelectedIndex = -1;

        }

        //сбросить фильтры по ND и Factor ФГИС
        private void Button4_Click(object sender, RoutedEventArgs e)
        {
            // Clears all three report 4 filters through the same event path.
            filter_factor4.SelectedIndex = -1;
            filter_any.SelectedIndex = -1;
            filter_date4.SelectedIndex = -1;

        }


        private void Button5_Click(object sender, RoutedEventArgs e)
        {
            // Report 5 has one filter combo, so only that one is cleared.
            filter_factor5.SelectedIndex = -1;

        }


        //выбран другой тип отчета
        private void rep_type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            //reset filters
            filter_factor.SelectedIndex = -1;
            // Both filters are cleared before the columns change, so a value chosen for the
            // previous report type is not applied to the rows of the new one.
            filter_nd.SelectedIndex = -1;

            // The grid's DataContext is read as the current report type; when it is not an
            // xrep_type the columns keep their present visibility.
            xrep_type rep = report1_grid.DataContext as xrep_type;

            if (rep != null)
            {
                // IsRM_id and IsFactor are Visibility values applied by position to the first two
                // columns, so those columns must stay first and second in the grid.
                report1_grid.Columns[0].Visibility = rep.IsRM_id;
                report1_grid.Columns[1].Visibility = rep.IsFactor;
            }

        }


        //выбран другой тип отчета
        private void rep_type4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            //reset filters
            filter_factor4.SelectedIndex = -1;
            filter_any.SelectedIndex = -1;
            // All three report 4 filters are cleared on a type change, for the same reason as in
            // rep_type_SelectionChanged.
            filter_date4.SelectedIndex = -1;

            xrep_type2 rep = report4_grid.DataContext as xrep_type2;

            if (rep != null)
            {
                // The same positional rule holds here: columns 0 and 1 of report4_grid must be the
                // ones driven by IsRM_id and IsFactor.
                report4_grid.Columns[0].Visibility = rep.IsRM_id;
                report4_grid.Columns[1].Visibility = rep.IsFactor;
            }

        }



        //экспорт ФГИС в Excel
        private void excel4_btn_Click(object sender, RoutedEventArgs e)
        {
            // Writes the report 4 rows currently shown, after filtering and in display order, to a
            // new .xls in the temp folder as a sheet with date, factor and text columns, then
            // opens it.
            xrep_type2 rep = report4_grid.DataContext as xrep_type2;

            if (rep == null) return;

            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            //путь к xls
            string xls_path = System.IO.Path.GetTempPath();

            if (xls_path.EndsWith(@"\"))
            {
                // The mm-ss stamp repeats every hour: exports at 10:07:42 and at 11:07:42 both
                // produce report1_07-42.xls. This method and excel_btn_Click use the same report1_
                // prefix, so they share that name space.
                xls_path += "report1_" + DateTime.Now.ToString("mm-ss") + ".xls";
            }
            else
            {
                xls_path += @"\report1_" + DateTime.Now.ToString("mm-ss") + ".xls";
            }


            // An existing file of the same name is deleted first because CREATE TABLE fails on a
            // workbook that already contains the sheet; if deletion fails, for instance because
            // the file is still open, the export stops with a message.
            if (File.Exists(xls_path))
            {
                try
                {
                    File.Delete(xls_path);
                }
                catch (Exception)
                {
                    util.MsgBox("Невозможно удалить файл - " + xls_path);
                    ss.Close(TimeSpan.FromMinutes(0.005));
                    return;
                }
            }

            OleDbConnection cn = new OleDbConnection(GetConnectionString(xls_path));

            // Open the connection
            try
            {
                // All three catch blocks show the message and stop. OleDbConnection.Open raises
                // InvalidOperationException when the provider is not registered, which is the case
                // for the 32-bit-only Jet provider inside a 64-bit process.
                cn.Open();
            }
            catch (InvalidOperationException oe)
            {
                util.MsgBox(oe.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }
            catch (OleDbException oe)
            {
                util.MsgBox(oe.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }
            catch (Exception ex)
            {
                util.MsgBox(ex.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }

            try
            {
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = cn;

                // On an Excel connection CREATE TABLE adds a worksheet named dravodor_data with
                // the column names as its header row; DATA is MEMO so long text fits, while Jet
                // VARCHAR columns hold at most 255 characters.
                string sql = "CREATE TABLE [dravodor_data] (IZM_DATE VARCHAR, FACTOR VARCHAR, DATA MEMO );";



                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                // report4_grid.Items reflects the filtered and sorted view, so only rows passing
                // the active filters are written; every item must be an xrep_doc_data2 or the
                // loop's cast throws into the catch.
                foreach (xrep_doc_data2 item in report4_grid.Items)
                {
                    sql = "INSERT INTO [dravodor_data](IZM_DATE, FACTOR, DATA) VALUES(?, ?, ?);";

                    cmd.CommandText = sql;
                    // The same command is reused for every row, so its parameters are cleared and
                    // refilled with exactly three values in placeholder order before each INSERT.
                    cmd.Parameters.Clear();
                    AddParam(cmd, item.date);
                    AddParam(cmd, item.fac_name);
                    AddParam(cmd, item.any_data);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // A failed CREATE or INSERT (e.g. a text longer than the column) is shown, and
                // the workbook is released.
                util.MsgBox(ex.Message);
                return;
            }
            finally
            {
                cn.Close();
                ss.Close(TimeSpan.FromMinutes(0.005));
            }
            // The file is opened only after every row was written, since the catch returns before
            // reaching this line.
            open_file(xls_path);

        }



        //экспорт ФГИС в html
        private void html4_btn_Click(object sender, RoutedEventArgs e)
        {
            // Writes the visible report 4 rows as an HTML table to the path from GetHtmlPath and
            // opens it with the program associated with .html.
            xrep_type2 rep = report4_grid.DataContext as xrep_type2;

            if (rep == null) return;

            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            //путь к html
            string html_path = GetHtmlPath();

            // An empty path means an older file of the same name could not be deleted; GetHtmlPath
            // has already shown the message, so the splash closes at once with no fade.
            if (html_path == "") { ss.Close(TimeSpan.FromMinutes(0)); return; }

            // The selected report type's index sets the layout: types 0 and 2 get a Factor column,
            // every other index, including -1 for no selection, leaves it out.
            int rep_type_id = rep_type4.SelectedIndex;


            // StreamWriter writes UTF-8 without a byte order mark by default, which matches the
            // charset declared in the meta tag; the using block flushes and closes the file before
            // it is opened.
            using (StreamWriter sw = new StreamWriter(html_path))
            {
                sw.WriteLine("<html><head><title>Сводный отчет об используемых СИ и Персонале с привязкой к дате измерения</title>");
                sw.WriteLine("<meta http-equiv='Content-Type' content='text/html; charset=utf-8'>");
                sw.WriteLine("</head>");
                sw.WriteLine("<style>");
                sw.WriteLine("body {font-family:'Arial';}");
                sw.WriteLine("table,th,td {border:1px solid black;border-collapse:collapse;padding:0 5px 0 5px;font-size:10.0pt;}");
                sw.WriteLine(" td {text-align:center;}</style>");
                sw.WriteLine("<body><h1 align='center'>Сводный отчет об используемых СИ и Персонале с привязкой к дате измерения</h1>");

                if (rep_type_id == 0 | rep_type_id == 2)
                {
                    sw.WriteLine("<table><tr><th>Дата измерения</th><th>Фактор</th><th>Сведения</th></tr>");
                }
                else
                {
                    sw.WriteLine("<table><tr><th>Дата измерения</th><th>Сведения</th></tr>");
                }


                foreach (xrep_doc_data2 item in report4_grid.Items)
                {

                    sw.WriteLine("<tr>");
                    sw.WriteLine("<td>" + html_text(item.date) + "</td>");

                    // The same index test as for the header keeps each row's cell count equal to
                    // the header's.
                    if (rep_type_id == 0 | rep_type_id == 2)
                    {
                        sw.WriteLine("<td>" + html_text(item.fac_name) + "</td>");
                    }

                    sw.WriteLine("<td>" + html_text(item.any_data) + "</td>");
                    sw.WriteLine("</tr>");
                }

                sw.WriteLine("</table></body></html>");

            }


            ss.Close(TimeSpan.FromMinutes(0.005));

            open_html(html_path);
        }

        //экспорт ФГИС ПС в excel
        private void excel5_btn_Click(object sender, RoutedEventArgs e)
        {
            // Exports the visible report 5 rows as six text columns; only a null DataContext stops
            // the export, whatever its type otherwise is.
            var rep = report5_grid.DataContext;

            if (rep == null) return;

            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            //путь к xls
            string xls_path = System.IO.Path.GetTempPath();

            if (xls_path.EndsWith(@"\"))
            {
                // The report5_ prefix with the mm-ss stamp repeats hourly just like the other
                // exports, and an existing file of that name is removed first.
                xls_path += "report5_" + DateTime.Now.ToString("mm-ss") + ".xls";
            }
            else
            {
                xls_path += @"\report5_" + DateTime.Now.ToString("mm-ss") + ".xls";
            }


            if (File.Exists(xls_path))
            {
                try
                {
                    File.Delete(xls_path);
                }
                catch (Exception)
                {
                    util.MsgBox("Невозможно удалить файл - " + xls_path);
                    ss.Close(TimeSpan.FromMinutes(0.005));
                    return;
                }
            }

            OleDbConnection cn = new OleDbConnection(GetConnectionString(xls_path));

            // Open the connection
            try
            {
                cn.Open();
            }
            catch (InvalidOperationException oe)
            {
                util.MsgBox(oe.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }
            catch (OleDbException oe)
            {
                util.MsgBox(oe.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }
            catch (Exception ex)
            {
                util.MsgBox(ex.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }

            try
            {
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = cn;

                string sql = "CREATE TABLE [dravodor_data] (rm_num VARCHAR, rm_name VARCHAR, factor VARCHAR, place VARCHAR, param VARCHAR, izm_value VARCHAR);";

                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                // report5_grid.Items holds only the rows passing the report 5 filter, in display
                // order; each must be an xrep_doc_data5.
                foreach (xrep_doc_data5 item in report5_grid.Items)
                {
                    sql = "INSERT INTO [dravodor_data](rm_num, rm_name, factor, place, param, izm_value) VALUES(?, ?, ?, ?, ?, ?);";

                    cmd.CommandText = sql;
                    cmd.Parameters.Clear();
                    AddParam(cmd, item.rm_num);
                    // The workplace name is written wrapped in square brackets, for example
                    // [Welder], while html5_btn_Click writes the same value without them.
                    AddParam(cmd, "[" + item.name + "]");
                    AddParam(cmd, item.fac_name);
                    AddParam(cmd, item.zone);
                    AddParam(cmd, item.param);
                    AddParam(cmd, item.value);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // A failed CREATE or INSERT (e.g. a text longer than the column) is shown, and
                // the workbook is released.
                util.MsgBox(ex.Message);
                return;
            }
            finally
            {
                cn.Close();
                ss.Close(TimeSpan.FromMinutes(0.005));
            }
            open_file(xls_path);

        }



        //html путь
        private string GetHtmlPath()
        {
            // Builds the HTML export path in the temp folder from the current minute and second,
            // for example report5_07-42.html at 10:07:42, and deletes an older file of that name.
            // Every HTML export goes through this method, so exports made in the same minute and
            // second of different hours share one name. Returns an empty string, after showing a
            // message, when the old file cannot be deleted, and callers treat that as a cancel.
            string html_path = "";

            string pre_path = System.IO.Path.GetTempPath();

            if (pre_path.EndsWith(@"\"))
            {
                pre_path += "report5_" + DateTime.Now.ToString("mm-ss") + ".html";
            }
            else
            {
                pre_path += @"\report5_" + DateTime.Now.ToString("mm-ss") + ".html";
            }

            html_path = pre_path;

            if (File.Exists(pre_path))
            {
                try
                {
                    File.Delete(pre_path);
                }
                catch (Exception)
                {
                    util.MsgBox("Невозможно удалить файл - " + pre_path);
                    html_path = "";
                }
            }

            return html_path;
        }


        //экспорт ФГИС  ПС в html
        private void html5_btn_Click(object sender, RoutedEventArgs e)
        {
            // Writes the visible report 5 rows as a six-column HTML table, one row per
            // measurement, and opens it.
            var rep = report5_grid.DataContext;

            if (rep == null) return;

            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            //путь к html
            string html_path = GetHtmlPath();

            if (html_path == "") { ss.Close(TimeSpan.FromMinutes(0)); return; }


            using (StreamWriter sw = new StreamWriter(html_path))
            {
                sw.WriteLine("<html><head><title>Сводный отчет об измеряемых показателях</title>");
                sw.WriteLine("<meta http-equiv='Content-Type' content='text/html; charset=utf-8'>");
                sw.WriteLine("</head>");
                sw.WriteLine("<style>");
                sw.WriteLine("body {font-family:'Arial';}");
                sw.WriteLine("table,th,td {border:1px solid black;border-collapse:collapse;padding:0 5px 0 5px;font-size:10.0pt;}");
                sw.WriteLine("</style>");
                sw.WriteLine("<body><h1 align='center'>Сводный отчет об измеряемых показателях</h1>");
                sw.WriteLine("<table><tr><th>Номер РМ</th><th>Наименование РМ</th><th>Фактор</th><th>Место измерения</th><th>Показатель</th><th>Значение</th></tr>");


                foreach (xrep_doc_data5 item in report5_grid.Items)
                {

                    sw.WriteLine("<tr><td>" + html_text(item.rm_num) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.name) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.fac_name) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.zone) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.param) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.value) + "</td></tr>");
                }

                sw.WriteLine("</table></body></html>");

            }


            ss.Close(TimeSpan.FromMinutes(0.005));

            open_html(html_path);
        }

        //открыть html
        private void open_html(string path)
        {
            // UseShellExecute hands the path to the shell, which opens it with the program
            // registered for the file type; Process.Start returns without waiting for that
            // program.
            var ps = new ProcessStartInfo() { FileName = path, UseShellExecute = true };
            Process.Start(ps);
        }

        //текст для ячейки html
        private static string html_text(object value)
        {
            // Turns any value into encoded cell text: Convert.ToString maps null to an empty
            // string, then HtmlEncode escapes markup characters, so A<B & "C" becomes A&lt;B &amp;
            // &quot;C&quot;. This keeps data values from breaking the table markup.
            return System.Net.WebUtility.HtmlEncode(Convert.ToString(value));
        }


        //добавить параметр запроса
        private void AddParam(OleDbCommand cmd, object value)
        {
            // OLE DB parameters are positional: the name "?" is ignored and each call fills the
            // next placeholder, so calls must follow the column order of the INSERT. A null value
            // is replaced by an empty string so that every placeholder still receives a value.
            if (value == null) value = "";
            cmd.Parameters.AddWithValue("?", value);
        }



        //экспорт в Excel
        private void excel_btn_Click(object sender, RoutedEventArgs e)
        {

            // Exports the visible report 1 rows; rep.cols picks the sheet layout, and the CREATE
            // switch and the INSERT switch must keep the same cases so the columns and parameter
            // counts agree.
            xrep_type rep = report1_grid.DataContext as xrep_type;

            if (rep == null) return;

            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            //путь к xls
            string xls_path = System.IO.Path.GetTempPath();

            if (xls_path.EndsWith(@"\"))
            {
                xls_path += "report1_" + DateTime.Now.ToString("mm-ss") + ".xls";
            }
            else
            {
                xls_path += @"\report1_" + DateTime.Now.ToString("mm-ss") + ".xls";
            }


            if (File.Exists(xls_path))
            {
                try
                {
                    File.Delete(xls_path);
                }
                catch (Exception)
                {
                    util.MsgBox("Невозможно удалить файл - " + xls_path);
                    ss.Close(TimeSpan.FromMinutes(0.005));
                    return;
                }
            }

            OleDbConnection cn = new OleDbConnection(GetConnectionString(xls_path));

            // Open the connection
            try
            {
                cn.Open();
            }
            catch (InvalidOperationException oe)
            {
                util.MsgBox(oe.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }
            catch (OleDbException oe)
            {
                util.MsgBox(oe.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }
            catch (Exception ex)
            {
                util.MsgBox(ex.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }

            try
            {
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = cn;


                // cols 2 gives FACTOR and DATA, cols 1 gives DATA alone, and any other value, 3 or
                // anything else, gives RM, FACTOR and DATA.
                int cols = rep.cols;

                string sql;

                switch (cols)
                {
                    case 2:
                        //2 колонки
                        sql = "CREATE TABLE [dravodor_data] (FACTOR VARCHAR, DATA MEMO );";
                        break;

                    case 1:
                        //одна колонка
                        sql = "CREATE TABLE [dravodor_data] (DATA MEMO);";
                        break;

                    default:
                        sql = "CREATE TABLE [dravodor_data] (RM VARCHAR, FACTOR VARCHAR, DATA MEMO );";
                        break;
                }


                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                foreach (xrep_doc_data item in report1_grid.Items)
                {
                    // Parameters are cleared before the switch adds this row's values; for cols 2
                    // that is fac_name then nd, matching FACTOR then DATA.
                    cmd.Parameters.Clear();

                    switch (cols)
                    {
                        case 2:
                            //2 колонки
                            sql = "INSERT INTO [dravodor_data](FACTOR, DATA) VALUES(?, ?);";
                            AddParam(cmd, item.fac_name);
                            AddParam(cmd, item.nd);
                            break;

                        case 1:
                            //одна колонка
                            sql = "INSERT INTO [dravodor_data](DATA) VALUES(?);";
                            AddParam(cmd, item.nd);
                            break;

                        default:
                            sql = "INSERT INTO [dravodor_data](RM, FACTOR, DATA) VALUES(?, ?, ?);";
                            AddParam(cmd, item.rm_id);
                            AddParam(cmd, item.fac_name);
                            AddParam(cmd, item.nd);
                            break;
                    }


                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // A failed CREATE or INSERT (e.g. a text longer than the column) is shown, and
                // the workbook is released.
                util.MsgBox(ex.Message);
                return;
            }
            finally
            {
                cn.Close();
                ss.Close(TimeSpan.FromMinutes(0.005));
            }
            open_file(xls_path);

        }


        //экспорт в html
        private void html1_btn_Click(object sender, RoutedEventArgs e)
        {

            // Writes the visible report 1 rows as HTML with the same three layouts as
            // excel_btn_Click, chosen by rep.cols.
            xrep_type rep = report1_grid.DataContext as xrep_type;

            if (rep == null) return;

            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            //путь к html
            string html_path = GetHtmlPath();

            if (html_path == "") { ss.Close(TimeSpan.FromMinutes(0)); return; }


            using (StreamWriter sw = new StreamWriter(html_path))
            {
                sw.WriteLine("<html><head><title>Сводный отчет по организации об использумеых СИ, НД и Персонале</title>");
                sw.WriteLine("<meta http-equiv='Content-Type' content='text/html; charset=utf-8'>");
                sw.WriteLine("</head>");
                sw.WriteLine("<style>");
                sw.WriteLine("body {font-family:'Arial';}");
                sw.WriteLine("table,th,td {border:1px solid black;border-collapse:collapse;padding:0 5px 0 5px;font-size:10.0pt;}");
                sw.WriteLine("</style>");
                sw.WriteLine("<body><h1 align='center'>Сводный отчет по организации об использумеых СИ, НД и Персонале</h1>");

                int cols = rep.cols;

                switch (cols)
                {
                    case 2:
                        //2 колонки
                        sw.WriteLine("<table><tr><th>Фактор</th><th>Сведения</th></tr>");
                        break;

                    case 1:
                        //одна колонка
                        sw.WriteLine("<table><tr><th>Сведения</th></tr>");
                        break;

                    default:
                        sw.WriteLine("<table><tr><th>Рабочее место</th><th>Фактор</th><th>Сведения</th></tr>");
                        break;
                }

                // Each row uses the same cols case as the header, so the cell counts line up with
                // the header cells.
                foreach (xrep_doc_data item in report1_grid.Items)
                {
                    switch (cols)
                    {
                        case 2:
                            //2 колонки
                            sw.WriteLine("<tr><td>" + html_text(item.fac_name) + "</td><td>" + html_text(item.nd) + "</td></tr>");
                            break;

                        case 1:
                            //одна колонка
                            sw.WriteLine("<tr><td>" + html_text(item.nd) + "</td></tr>");
                            break;

                        default:
                            sw.WriteLine("<tr><td>" + html_text(item.rm_id) + "</td><td>" + html_text(item.fac_name) + "</td><td>" + html_text(item.nd) + "</td></tr>");
                            break;
                    }

                }

                sw.WriteLine("</table></body></html>");

            }


            ss.Close(TimeSpan.FromMinutes(0.005));

            open_html(html_path);
        }

        //возвращает строку подключения к файлу
        private string GetConnectionString(string xls_path)
        {
            // Joins the settings as key=value pairs each ending in a semicolon; for a path
            // T\report1_07-42.xls the result is Provider=Microsoft.Jet.OLEDB.4.0;Extended
            // Properties=Excel 8.0;Data Source=T\report1_07-42.xls;. This format is why every
            // export path ends in .xls, and the order of the pairs does not matter to the
            // connection.
            var props = new Dictionary<String, String>();
            // XLS - Excel 97-2003
            props["Provider"] = "Microsoft.Jet.OLEDB.4.0";

            props["Extended Properties"] = "Excel 8.0";
            props["Data Source"] = xls_path;

            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<String, String> prop in props)
            {
                sb.Append(prop.Key);
                sb.Append('=');
                sb.Append(prop.Value);
                sb.Append(';');
            }

            return sb.ToString();
        }



        //  открыть xls
        private void open_file(string path)
        {
            // The workbook is opened through the shell with whatever program is registered for
            // .xls; the method does not wait for it.
            var ps = new ProcessStartInfo() { FileName = path, UseShellExecute = true };
            Process.Start(ps);
        }

        //загрузить данные для отчета
        private void load_rep2_btn_Click(object sender, RoutedEventArgs e)
        {
            // Builds report 2, prepares its filters and binds both the grid and the filter list.
            // The button then disables itself, so the report is built once per XML file until
            // open_xml or open_test enables it again.
            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            Attestation.Reports.Report2.fill_data(Attestation);
            Attestation.Reports.Report2.rm_data.init_filters();
            report2_grid.ItemsSource = Attestation.Reports.Report2.rm_data.GetData;
            Rep2Filters.ItemsSource = Attestation.Reports.Report2.rm_data.filters;

            ss.Close(TimeSpan.FromMinutes(0.005));

            load_rep2_btn.IsEnabled = false;
        }


        //перевод имен колонок для контроля дат
        private void report2_grid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.Column.Header.ToString() == "rm_num") { e.Column.Header = "№ РМ"; }
            if (e.Column.Header.ToString() == "rm_name") { e.Column.Header = "Наименование РМ"; }

            if (e.Column.Header.ToString() == "factor1") { e.Column.Header = "Хим"; }
            if (e.Column.Header.ToString() == "factor2") { e.Column.Header = "Био"; }
            if (e.Column.Header.ToString() == "factor3") { e.Column.Header = "АПФД"; }
            if (e.Column.Header.ToString() == "factor4") { e.Column.Header = "Шум"; }
            if (e.Column.Header.ToString() == "factor5") { e.Column.Header = "Инфр"; }
            if (e.Column.Header.ToString() == "factor6") { e.Column.Header = "Ультр"; }
            if (e.Column.Header.ToString() == "factor7") { e.Column.Header = "Вибр О"; }
            if (e.Column.Header.ToString() == "factor8") { e.Column.Header = "Вибр Л"; }
            if (e.Column.Header.ToString() == "factor9") { e.Column.Header = "ЭМП"; }
            if (e.Column.Header.ToString() == "factor10") { e.Column.Header = "Рад"; }
            if (e.Column.Header.ToString() == "factor11") { e.Column.Header = "Микр"; }
            if (e.Column.Header.ToString() == "factor12") { e.Column.Header = "Осв"; }
            if (e.Column.Header.ToString() == "factor13") { e.Column.Header = "Тяж"; }
            if (e.Column.Header.ToString() == "factor14") { e.Column.Header = "Напр"; }
            if (e.Column.Header.ToString() == "kut") { e.Column.Header = "Класс итог."; }

            if (e.Column.Header.ToString() == "dopl") { e.Column.Header = "Допл."; }
            if (e.Column.Header.ToString() == "otpusk") { e.Column.Header = "Отпуск"; }
            if (e.Column.Header.ToString() == "week") { e.Column.Header = "Сокр.день"; }
            if (e.Column.Header.ToString() == "milk") { e.Column.Header = "Молоко"; }
            if (e.Column.Header.ToString() == "prof_pit") { e.Column.Header = "Проф.пит."; }
            if (e.Column.Header.ToString() == "lpo") { e.Column.Header = "ЛПО"; }
            if (e.Column.Header.ToString() == "colrab") { e.Column.Header = "Кол.раб."; }
            if (e.Column.Header.ToString() == "colwom") { e.Column.Header = "Кол.жен."; }


            // rm_type and rm_decl are generated like the other columns but collapsed, so the rows
            // keep these values without showing them.
            if (e.Column.Header.ToString() == "rm_type") { e.Column.Visibility = Visibility.Collapsed; }
            if (e.Column.Header.ToString() == "rm_decl") { e.Column.Visibility = Visibility.Collapsed; }
        }


        // отображение списка фильтров
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Checking a filter box opens the filter dialog modally for the box's filter_cls. Any
            // result other than OK unchecks the box, which raises CheckBox_Unchecked at once,
            // before this handler continues; either way the grid is then rebound to GetData.
            var wnd = new filter_wnd();

            CheckBox chk = (CheckBox)sender;

            filter_cls cls = (filter_cls)chk.DataContext;
            wnd.DataContext = cls;

            Nullable<bool> result = wnd.ShowDialog();

            if (result != true)
            {
                chk.IsChecked = false;
            }

            // Setting ItemsSource to null first forces the grid to drop its rows and read GetData
            // again even when it returns the same collection object, because assigning an equal
            // value raises no change.
            report2_grid.ItemsSource = null;
            report2_grid.ItemsSource = Attestation.Reports.Report2.rm_data.GetData;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // The grid picks up new rows here only when GetData returns a different object from
            // the one it already shows.
            report2_grid.ItemsSource = Attestation.Reports.Report2.rm_data.GetData;
        }

        //экспорт отчета в excel
        private void excel_btn2_Click(object sender, RoutedEventArgs e)
        {
            // Exports the report 2 rows from GetData, not from the grid, to a 25-column sheet:
            // rm_num, rm_name, colrab, colwom, factor1 to factor14, kut, and then dopl, otpusk,
            // week, milk, prof_pit and lpo.
            IEnumerable<xrep_doc_rm> dat = Attestation.Reports.Report2.rm_data.GetData;

            if (dat == null) return;

            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            //путь к xls
            string xls_path = System.IO.Path.GetTempPath();

            if (xls_path.EndsWith(@"\"))
            {
                xls_path += "report2_" + DateTime.Now.ToString("mm-ss") + ".xls";
            }
            else
            {
                xls_path += @"\report2_" + DateTime.Now.ToString("mm-ss") + ".xls";
            }


            if (File.Exists(xls_path))
            {
                try
                {
                    File.Delete(xls_path);
                }
                catch (Exception)
                {
                    util.MsgBox("Невозможно удалить файл - " + xls_path);
                    ss.Close(TimeSpan.FromMinutes(0.005));
                    return;
                }
            }

            OleDbConnection cn = new OleDbConnection(GetConnectionString(xls_path));

            // Open the connection
            try
            {
                cn.Open();
            }
            catch (InvalidOperationException oe)
            {
                util.MsgBox(oe.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }
            catch (OleDbException oe)
            {
                util.MsgBox(oe.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }
            catch (Exception ex)
            {
                util.MsgBox(ex.Message);
                ss.Close(TimeSpan.FromMinutes(0.005));
                return;
            }

            try
            {
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = cn;

                // col_rab and col_wom are LONG, the Jet 32-bit integer type, so these two are
                // stored as numbers; the other columns are text of at most 255 characters each.
                string sql = "CREATE TABLE [dravodor_data] (rm_num VARCHAR, rm_name VARCHAR, col_rab LONG, col_wom LONG, him VARCHAR, bio VARCHAR,\r\n" +
                    "                apfd VARCHAR, shum VARCHAR, infr VARCHAR, ultr VARCHAR, vibr_o VARCHAR, vibr_l VARCHAR, emp VARCHAR,\r\n" +
                    "                rad VARCHAR, micr VARCHAR, osv VARCHAR, tyag VARCHAR, napr VARCHAR, itog VARCHAR, dopl VARCHAR,\r\n" +
                    "                otpusk VARCHAR, sokr_den VARCHAR, milk VARCHAR, prof_pit VARCHAR, lpo VARCHAR);";

                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                foreach (xrep_doc_rm item in dat)
                {
                    sql = "INSERT INTO [dravodor_data] (rm_num, rm_name, col_rab, col_wom, him, bio, apfd, shum, infr, ultr, vibr_o, vibr_l, emp, rad, micr, osv, tyag, napr, itog, dopl, otpusk, sokr_den, milk, prof_pit, lpo) VALUES ";
                    // The column list and the placeholder list both have 25 entries, and the 25
                    // AddParam calls below follow the same order; adding a column means changing
                    // all three together.
                    sql += "(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?);";

                    cmd.CommandText = sql;
                    cmd.Parameters.Clear();
                    AddParam(cmd, item.rm_num);
                    AddParam(cmd, item.rm_name);
                    AddParam(cmd, item.colrab);
                    AddParam(cmd, item.colwom);
                    AddParam(cmd, item.factor1);
                    AddParam(cmd, item.factor2);
                    AddParam(cmd, item.factor3);
                    AddParam(cmd, item.factor4);
                    AddParam(cmd, item.factor5);
                    AddParam(cmd, item.factor6);
                    AddParam(cmd, item.factor7);
                    AddParam(cmd, item.factor8);
                    AddParam(cmd, item.factor9);
                    AddParam(cmd, item.factor10);
                    AddParam(cmd, item.factor11);
                    AddParam(cmd, item.factor12);
                    AddParam(cmd, item.factor13);
                    AddParam(cmd, item.factor14);
                    AddParam(cmd, item.kut);
                    AddParam(cmd, item.dopl);
                    AddParam(cmd, item.otpusk);
                    AddParam(cmd, item.week);
                    AddParam(cmd, item.milk);
                    AddParam(cmd, item.prof_pit);
                    AddParam(cmd, item.lpo);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // A failed CREATE or INSERT (e.g. a text longer than the column) is shown, and
                // the workbook is released.
                util.MsgBox(ex.Message);
                return;
            }
            finally
            {
                cn.Close();
                ss.Close(TimeSpan.FromMinutes(0.005));
            }
            open_file(xls_path);
        }


        //экспорт отчета в html
        private void html2_btn_Click(object sender, RoutedEventArgs e)
        {

            // Writes the same 25 values as excel_btn2_Click as an HTML table: the header has 25 th
            // cells and each row 25 td cells, in the same order as the sheet columns.
            IEnumerable<xrep_doc_rm> dat = Attestation.Reports.Report2.rm_data.GetData;

            if (dat == null) return;

            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            //путь к html
            string html_path = GetHtmlPath();

            if (html_path == "") { ss.Close(TimeSpan.FromMinutes(0)); return; }


            using (StreamWriter sw = new StreamWriter(html_path))
            {
                sw.WriteLine("<html><head><title>Сводный отчет по рабочим местам</title>");
                sw.WriteLine("<meta http-equiv='Content-Type' content='text/html; charset=utf-8'>");
                sw.WriteLine("</head>");
                sw.WriteLine("<style>");
                sw.WriteLine("body {font-family:'Arial';}");
                sw.WriteLine("table,th,td {border:1px solid black;border-collapse:collapse;padding:0 5px 0 5px;font-size:10.0pt;}");
                sw.WriteLine(" td {text-align:center;}</style>");
                sw.WriteLine("<body><h1 align='center'>Сводный отчет по рабочим местам</h1>");
                sw.WriteLine("<table><tr>");
                sw.WriteLine("<th>Номер РМ</th><th>Наименование РМ</th><th>Кол.раб.</th><th>Кол.жен.</th>");
                sw.WriteLine("<th>ХИМ</th><th>БИО</th><th>АПФД</th><th>ШУМ</th>");
                sw.WriteLine("<th>ИНФР</th><th>УЛЬТР</th><th>Вибр О</th><th>Вибр Л</th>");
                sw.WriteLine("<th>ЭМП</th><th>И.И.</th><th>МИКР</th><th>ОСВ</th>");
                sw.WriteLine("<th>ТЯЖ</th><th>НАПР</th><th>КУТ</th><th>Допл</th>");
                sw.WriteLine("<th>Отпуск</th><th>Сокр.день</th><th>Молоко</th><th>Проф.пит</th>");
                sw.WriteLine("<th>Пенсия</th>");
                sw.WriteLine("</tr>");

                foreach (xrep_doc_rm item in dat)
                {
                    sw.WriteLine("<tr>");
                    sw.WriteLine("<td>" + html_text(item.rm_num) + "</td><td>" + html_text(item.rm_name) + "</td><td>" + html_text(item.colrab) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.colwom) + "</td><td>" + html_text(item.factor1) + "</td><td>" + html_text(item.factor2) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.factor3) + "</td><td>" + html_text(item.factor4) + "</td><td>" + html_text(item.factor5) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.factor6) + "</td><td>" + html_text(item.factor7) + "</td><td>" + html_text(item.factor8) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.factor9) + "</td><td>" + html_text(item.factor10) + "</td><td>" + html_text(item.factor11) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.factor12) + "</td><td>" + html_text(item.factor13) + "</td><td>" + html_text(item.factor14) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.kut) + "</td><td>" + html_text(item.dopl) + "</td><td>" + html_text(item.otpusk) + "</td><td>" + html_text(item.week) + "</td>");
                    sw.WriteLine("<td>" + html_text(item.milk) + "</td><td>" + html_text(item.prof_pit) + "</td><td>" + html_text(item.lpo) + "</td>");
                    sw.WriteLine("</tr>");
                }

                sw.WriteLine("</table></body></html>");
            }


            ss.Close(TimeSpan.FromMinutes(0.005));

            open_html(html_path);
        }


        //экспорт отчета по списку хим.факторов в html
        private void html3_btn_Click(object sender, RoutedEventArgs e)
        {

            // Writes the report 3 names, one per row, in a single-column HTML table; him_ids is
            // filled by load_rep3_btn_Click.
            IEnumerable<string> dat = Attestation.Reports.Report3.him_ids;

            if (dat == null) return;

            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            //путь к html
            string html_path = GetHtmlPath();

            if (html_path == "") { ss.Close(TimeSpan.FromMinutes(0)); return; }


            using (StreamWriter sw = new StreamWriter(html_path))
            {
                sw.WriteLine("<html><head><title>Отчет по вредным веществам (ХИМ и АПФД)</title>");
                sw.WriteLine("<meta http-equiv='Content-Type' content='text/html; charset=utf-8'>");
                sw.WriteLine("</head>");
                sw.WriteLine("<style>");
                sw.WriteLine("body {font-family:'Arial';}");
                sw.WriteLine("table,th,td {border:1px solid black;border-collapse:collapse;padding:0 5px 0 5px;font-size:10.0pt;}");
                sw.WriteLine(" td {text-align:center;}</style>");
                sw.WriteLine("<body><h1 align='center'>Отчет по вредным веществам (ХИМ и АПФД)</h1>");
                sw.WriteLine("<table><tr><th>Наименование вредного вещества</th></tr>");

                foreach (string item in dat)
                {
                    sw.WriteLine("<tr>");
                    sw.WriteLine("<td>" + html_text(item) + "</td>");
                   
                    sw.WriteLine("</tr>");
                }

                sw.WriteLine("</table></body></html>");

            }


            ss.Close(TimeSpan.FromMinutes(0.005));

            open_html(html_path);
        }


        //загрузить список вредных веществ
        private void load_rep3_btn_Click(object sender, RoutedEventArgs e)
        {
            // Builds report 3 and binds its name list; the button disables itself, so the list is
            // built once per XML file until open_xml or open_test enables it again.
            SplashScreen ss = new SplashScreen("res/load.png");
            ss.Show(false);

            Attestation.Reports.Report3.fill_data(Attestation);
            report3_grid.ItemsSource = Attestation.Reports.Report3.him_ids;

            ss.Close(TimeSpan.FromMinutes(0.005));

            load_rep3_btn.IsEnabled = false;
        }


        //сохранить файл JSON
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Saves the current load2fgis object, including the edits made through the protocol
            // buttons, to a JSON file chosen in the dialog.
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.FileName = "Load2FgisData_copy";
            saveFileDialog1.DefaultExt = ".xml";
            saveFileDialog1.Filter = "JSON document (.json)|*.json";

            Nullable<bool> result = saveFileDialog1.ShowDialog();

            if (result == true)
            {
                string path = saveFileDialog1.FileName;

                Newtonsoft.Json.JsonSerializerSettings jss = new Newtonsoft.Json.JsonSerializerSettings();
                // DefaultValueHandling.Ignore leaves out every member whose value equals its
                // type's default, such as a null string, 0 or false, so such members are absent
                // from the saved file.
                jss.DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore;

                string json_data = Newtonsoft.Json.JsonConvert.SerializeObject(load2fgis, jss);

                // WriteAllText creates the file or replaces an existing one and writes the text as
                // UTF-8.
                File.WriteAllText(path, json_data);

                util.MsgBox("Сохранение прошло успешно!");
            }

        }

        //сохранить в Excel файл
        private void xls_btn_Click(object sender, RoutedEventArgs e)
        {
            // Copies the load2fgis.xlsx template from the executable's folder to a fixed path,
            // overwriting any earlier copy, and then lets util_xls.ExportFgis2Loader fill that
            // copy from load2fgis. A missing template or a failed copy, for example because the
            // target folder does not exist or the old copy is still open, shows a message and
            // stops.
            string load2fgis_excel_path = new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName + "\\load2fgis.xlsx";

            if (!File.Exists(load2fgis_excel_path))
            {
                util.MsgBox("Отсутствует файл load2fgis.xlsx!");
                return;
            }

            string new_path = @"C:\temp\load2fgis.xlsx";

            try
            {
                File.Copy(load2fgis_excel_path, new_path, true);
            }
            catch (Exception)
            {
                util.MsgBox("Проблема копирования файла в место назначения: " + new_path);
                return;
            }

            // Success is reported only when ExportFgis2Loader returns true; a false result shows
            // nothing here.
            if (util_xls.ExportFgis2Loader(new_path, load2fgis))
            {
                util.MsgBox("Excel file successfully generated!");
            }

        }


        //удалить сотрудника
        private void del_person_btn_Click(object sender, RoutedEventArgs e)
        {
            // Removes the selected person from every protocol of load2fgis, matching by last and
            // first name only, so anyone with the same two names counts as the same person. In
            // each protocol only the first match is removed, and protocols without an
            // approvedUsers list are skipped.
            XapprovedUser user = approvedUsers_grid.SelectedItem as XapprovedUser;

            if (user != null)
            {
                foreach (Xload2fgis_protocol item in load2fgis.protocols)
                {
                    if (item.approvedUsers != null)
                    {
                        IEnumerable<XapprovedUser> matches = item.approvedUsers.Where(u => u.lastName == user.lastName && u.firstName == user.firstName);

                        if (matches.Count() > 0)
                        {
                            item.approvedUsers.Remove(matches.First());
                        }

                    }
                }

                approvedUsers_grid.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateSource();
                util.MsgBox("Сотрудник удален!");
            }

        }

        //распространить информацию об организации на другие протоколы
        private void org_info_btn_Click(object sender, RoutedEventArgs e)
        {
            // Copies the seven customer fields of the selected protocol to the customer of every
            // protocol in load2fgis, the selected one included, where the copy changes nothing.
            // The values are read once before the loop, and every protocol must have a customer
            // object.
            Xload2fgis_protocol protocol = prots_grid.SelectedItem as Xload2fgis_protocol;

            if (protocol != null)
            {
                var YLname = protocol.customer.YLname;
                var ogrn = protocol.customer.ogrn;
                var inn = protocol.customer.inn;
                var kpp = protocol.customer.kpp;
                var FLfio = protocol.customer.FLfio;
                var phone = protocol.customer.phone;
                var isRf = protocol.customer.isRf;

                foreach (Xload2fgis_protocol item in load2fgis.protocols)
                {

                    item.customer.YLname = YLname;
                    item.customer.ogrn = ogrn;
                    item.customer.inn = inn;
                    item.customer.kpp = kpp;
                    item.customer.FLfio = FLfio;
                    item.customer.phone = phone;
                    item.customer.isRf = isRf;
                }

                util.MsgBox("Изменения применены ко всем протоколам!");
            }

        }


        //распространить информацию об адресе места измерений
        private void adr_info_btn_Click(object sender, RoutedEventArgs e)
        {
            // Copies subregion, city and otherAddress of the selected test address into every test
            // address of every protocol, including the other addresses of the same protocol, so
            // afterwards all of them share these three fields. Other address fields keep their
            // values, and every protocol must have a testAddresses list.
            XtestAddress address = izm_adr_grid.SelectedItem as XtestAddress;

            if (address != null)
            {
                var subregion = address.subregion;
                var city = address.city;
                var otherAddress = address.otherAddress;


                foreach (Xload2fgis_protocol item in load2fgis.protocols)
                {
                    foreach (XtestAddress item2 in item.testAddresses)
                    {
                        item2.subregion = subregion;
                        item2.city = city;
                        item2.otherAddress = otherAddress;
                    }
                   
                }

                util.MsgBox("Изменения применены ко всем протоколам!");
            }
        }


        //удалить средство измерения
        private void del_sin_btn_Click(object sender, RoutedEventArgs e)
        {
            // Removes the selected measuring instrument from every protocol, matching by name and
            // factoryNumber; in each protocol only the first match goes, and protocols with no
            // equipments list are skipped.
            Xequipment si = Equipment_grid.SelectedItem as Xequipment;

            if (si != null)
            {
                foreach (Xload2fgis_protocol item in load2fgis.protocols)
                {
                    if (item.equipments != null)
                    {
                        IEnumerable<Xequipment> matches = item.equipments.Where(u => u.name == si.name && u.factoryNumber == si.factoryNumber);

                        if (matches.Count() > 0)
                        {
                            item.equipments.Remove(matches.First());
                        }

                    }
                }

                Equipment_grid.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateSource();
                util.MsgBox("Средство измерения удалено!");
            }
        }

    }
}

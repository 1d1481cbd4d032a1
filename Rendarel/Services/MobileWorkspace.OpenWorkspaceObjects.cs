/*
 * Opens a monitoring workspace from one of two sources and then starts live monitoring. In the
 * commissioning path, parameter info comes either from the caller or from an XML memory layout. A
 * filter.csv can narrow and reorder it, languages and profiles are filled in, the workspace is
 * loaded, HTTP watches are attached, and monitoring starts. The Modbus path reads a monitor log,
 * merges file alarms into at most 32 charts of at most four lines each, and builds parameters and
 * profiles from the layout and ISAI slave points. Each path subscribes a one-shot
 * FirstMonitoringCompleted handler before it calls StartMonitoring.
 */
using Applica.Http;
using Rendarel.Modbus;
using Applica.Resources;
using Pribero.Compiler.DataModel;
using Pribero.Compiler.Helpers;
using CsvHelper;
using CsvHelper.Configuration;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using ObvaVex.Components.Services;
using ObvaVex.InternalErrors;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using ObvaVex.Utils;
using Newtonsoft.Json;
using Plugin.BluetoothLE;
using SQLite;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Rendarel.Services
{
    public partial class MobileWorkspace : WorkspaceDesignerViewModel
    {
        /// <summary>
        /// One row of the semicolon-separated filter CSV, mapped by CsvHelper from the header row
        /// onto these property names.
        /// </summary>
        class FilterRow
        {
            public string Rec { get; set; }

            /// <summary>
            /// Compared to workspace parameter names only after
            /// AtviseUtilities.GetParameterTrimmedName has been applied to it.
            /// </summary>
            public string Node { get; set; }

            /// <summary>
            /// Only the exact, case-sensitive value "yes" keeps the matching parameter in the
            /// workspace.
            /// </summary>
            public string Exists { get; set; }
        }

        #region Commissioning

        /// <summary>
        /// Builds CommissioningInfo from parametersInfo or, if none is given, from the memory
        /// layout XML narrowed to filterNames. It then turns that into WorkspaceData, loads it and
        /// starts HTTP monitoring. Every failure branch shows the same critical dialog and calls
        /// Close, except the case where no CommissioningInfo could be built, which closes without a
        /// dialog. The try block covers all steps, so any exception, including one thrown from a
        /// watch factory call, ends in that dialog and Close.
        /// </summary>
        protected override void OpenWorkspaceObjectsOverride(ObvaVex.Targeting.LanguageData[] metricsLanguages, LanguageData[] chartLanguages,
            ObvaVex.Targeting.ParameterInfo[] parametersInfo, ChartData[] chartsData, string version, string oemID, string projectGUID, string machineCode,
            LoadingOperation operation, string[] filterNames, List<string> favoriteParams = null, List<ChartData> fileAlarms = null, bool mergeAlarms = false)
        {
            // Stores this instance in the static field, so the field refers to the instance that
            // most recently ran this method.
            MobileWorkspace.newMobileWorkspace = this;
            // Casts whatever WatchFactory returns to BaseHttpWatch. A watch of another type throws
            // InvalidCastException, which the outer catch reports as a load failure.
            Func<ObvaVex.Targeting.ParameterInfo, BaseHttpWatch> createWatch = (ObvaVex.Targeting.ParameterInfo param) =>
            {
                BaseHttpWatch watchWatch = (BaseHttpWatch)WatchFactory(param);
                return watchWatch;
            };

            try
            {
                CommissioningInfo commissioningInfo = null;
                // Marks the connection as alive before any loading step, including steps that
                // later fail and close the workspace.
                IsConnectionAlive = true;

                // Removes duplicate language values by name, keeping the first of each. A null
                // metricsLanguages stays null thanks to the null-conditional operator.
                metricsLanguages = metricsLanguages?.Select(langData =>
                    new LanguageData
                    {
                        Name = langData.Name,
                        Values = langData.Values.DistinctBy(val => val.Name).ToArray()
                    }).ToArray();

                // Only caller-supplied parameters set the product paths here. When parametersInfo
                // is null or empty, commissioningInfo stays null and the memory layout fallback
                // below is used instead.
                if (parametersInfo != null && parametersInfo.Length > 0)
                {
                    // Keeps the first parameter of each name, so the single "Parameters" layout
                    // below lists each name only once.
                    parametersInfo = parametersInfo.DistinctBy(param => param.Name).ToArray();

                    ProjectVersion = version;
                    // Both path sets get the same product key, so shared and personal files
                    // resolve under the same project, version and machine.
                    Paths.SetProductPath(oemID, projectGUID, ProjectVersion, machineCode);
                    PersonalPaths.SetProductPath(oemID, projectGUID, ProjectVersion, machineCode);

                    // Guid.Parse throws FormatException for a malformed projectGUID, and that
                    // exception lands in the outer catch.
                    commissioningInfo = new CommissioningInfo
                    {
                        Parameters = parametersInfo,
                        Info = new ApplicationInfo
                        {
                            Guid = Guid.Parse(projectGUID),
                            Version = ProjectVersion
                        },
                        Layouts = new[]
                        {
                            new CommissioningLayoutInfo
                            {
                                Name = "Parameters",
                                Parameters = parametersInfo.Select(p => new ParameterLayoutInfo
                                {
                                    Name = p.Name
                                }).ToArray()
                            }
                        }
                    };
                }

                // Must run before the manifest load on the next line, because ProductManifest.Load
                // reads the file at Paths.ManifestFilePath that this package step makes available.
                WorkspacePackageProvider.EnsureWorkspacePackage(Paths, operation, false, GetDeviceIdiom(), GetCategoryTargetToDownload(),
                    GetCategoriesToDownload(), GetLanguagesToDownload(), GetEnvironment(), GetTenant(), GetToken());
                ProductManifest = ProductManifest.Load(Paths.ManifestFilePath);

                if (commissioningInfo == null)
                {
                    // Takes the first top-level file whose lowercased name ends in ".xml".
                    // Directory.GetFiles does not guarantee an order, so with several XML files
                    // the choice is not fixed. A missing folder makes GetFiles throw, which the
                    // outer catch reports.
                    string memoryLayoutSource = Directory.GetFiles(Paths.MemoryLayoutFolder, "*", SearchOption.TopDirectoryOnly).FirstOrDefault(f => f.ToLower().EndsWith(".xml"));
                    if (!string.IsNullOrWhiteSpace(memoryLayoutSource))
                    {
                        // Load memory layout file.
                        commissioningInfo = LoadCommissioningInfoFromIsaiXml(memoryLayoutSource, null);

                        if (commissioningInfo != null)
                        {
                            // Keep only the parameters named by the filter.
                            List<ParameterInfo> parametersMergeList = new List<ParameterInfo>();
                            // Collects parameters in filterNames order; names with no match in the
                            // XML are skipped. A null filterNames leaves the list empty. Example:
                            // filterNames ["A","X","B"] against XML parameters A, B, C gives
                            // Parameters [A, B].
                            filterNames?.ForEach(name=>
                            {
                                var foundParameter = commissioningInfo.Parameters.FirstOrDefault((param) => param.Name == name);
                                if (foundParameter != null)
                                    parametersMergeList.Add(foundParameter);
                            });
                            commissioningInfo.Parameters = parametersMergeList.ToArray();
                            // The layout is built from filterNames itself rather than from the
                            // found parameters. In the example above it lists A, X and B,
                            // including the unmatched X.
                            commissioningInfo.Layouts= new[]
                            {
                                new CommissioningLayoutInfo
                                {
                                    Name = "Parameters",
                                    Parameters = (filterNames ?? new string[0]).Select(name => new ParameterLayoutInfo
                                    {
                                        Name = name
                                    }).ToArray()
                                }
                            };
                        }
                    }
                }

                // Neither the caller nor the memory layout produced parameter info, so the
                // workspace closes without showing a message.
                if (commissioningInfo == null)
                {
                    Close();
                    return;
                }

                // A null result means the CommissioningInfo could not be turned into workspace
                // data.
                WorkspaceData data = TryGetWorkspaceData(commissioningInfo);

                if (data == null)
                {
                    DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Critical, DialogButton.Ok));
                    Close();
                    return;
                }

                // Fills the two format slots of LoadWorkspaceTitle with 2 and 2.
                operation.Title = string.Format(ObvaVex.Commissioning.Resources.CommissioningStrings.LoadWorkspaceTitle, 2, 2);
                operation.Message = ObvaVex.Commissioning.Resources.CommissioningStrings.OpeningWorkspace;

                // Filter.csv parameter selection

                string filterPath = new[]
                {
                    PathUtils.Combine(GetCurrentUIFolderPath(), "filter.csv"),
                    PathUtils.Combine(GetCurrentUIFolderPath(), "filtro.csv")
                }.FirstOrDefault(path => File.Exists(path));
              
                // filter.csv is checked before filtro.csv in the current UI folder, and the first
                // one that exists is used.
                if (!string.IsNullOrWhiteSpace(filterPath))
                {

                    // The whole file is read into a list before filtering, because the ordering
                    // step below searches the rows again for each parameter.
                    using (StreamReader reader = System.IO.File.OpenText(filterPath))
                        {
                            var csv = new CsvReader(reader);
                            // The file must start with a header row, and its columns must be
                            // separated by ';'.
                            csv.Configuration.HasHeaderRecord = true;
                            csv.Configuration.Delimiter = ";";
                            var records = csv.GetRecords<FilterRow>().ToList();
                            // A parameter is kept if any row's trimmed Node equals its name and
                            // that row has Exists "yes". Kept parameters are sorted by the first
                            // row whose trimmed Node matches, whatever that row's Exists value.
                            // Example: rows [B yes, A yes, C no] with parameters A, B, C give [B,
                            // A]. Parameters with no matching row are dropped.
                            data.Parameters = data.Parameters.Where(parameter => 
                                records.Any(row => AtviseUtilities.GetParameterTrimmedName(row.Node).Equals(parameter.Name) && row.Exists == "yes"))
                                .OrderBy(p => records.IndexOf(records.First(r => AtviseUtilities.GetParameterTrimmedName(r.Node).Equals(p.Name)))).ToArray();
                        }
                }

                // Languages

                List<LanguageData> languages = new List<LanguageData>(data.Languages);
                // Metric languages are used only when the workspace data has none of its own.
                // Duplicates by name are skipped, so the first language of each name wins.
                if (languages.Count == 0)
                {
                    foreach (var metricLanguage in metricsLanguages ?? new LanguageData[] { })
                        if (!languages.Any(item => item.Name == metricLanguage.Name))
                            languages.Add(metricLanguage);
                    data.Languages = languages.ToArray();
                }

                // Add languages from memory layout file.
                if (languages.Count == 0 && Directory.Exists(Paths.MemoryLayoutFolder))
                {
                    // Runs only when neither the workspace data nor the metric languages supplied
                    // a language. It builds one "default" language from the ISAI ext entries,
                    // using each entry's n as the key and d as the text. If the ISAI file has no
                    // ext entries, the language has no values.
                    string memoryLayoutSource = Directory.GetFiles(Paths.MemoryLayoutFolder, "*", SearchOption.TopDirectoryOnly).FirstOrDefault(f => f.ToLower().EndsWith(".xml"));
                    if (memoryLayoutSource != null)
                    {
                        var sectionList = Pribero.Compiler.Helpers.ISAIHelper.Load(memoryLayoutSource);
                        languages.Add(new LanguageData
                        {
                            Name = "default",
                            Values = sectionList?.isai_ext?.e?.Select(e => new LanguageValue(e.n, e.d))?.ToArray() ?? new LanguageValue[0]
                        });
                    }
                }

                // Written again because the memory layout step may have added a language after the
                // earlier assignment.
                data.Languages = languages.ToArray();

                // Profiles

                List<ProfileData> profiles = new List<ProfileData>(data.Profiles);
                // With no profiles in the data, an unnamed profile holding every parameter is
                // added, so the workspace always has at least one profile.
                if (profiles.Count == 0)
                    profiles.Add(new ProfileData(string.Empty)
                    {
                        Parameters = data.Parameters
                    });

                data.Profiles = profiles.ToArray();

                if (LoadWorkspace(data).NotOk())
                {
                    DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Critical, DialogButton.Ok));
                    Close();
                    return;
                }

                // A watch is attached only to workspace parameters whose name also appears in
                // commissioningInfo.Parameters. Any other parameter keeps its Watch unset.
                // Parameters removed by the filter CSV are not in Workspace.Parameters, so they
                // get no watch.
                foreach (Parameter parameter in Workspace.Parameters)
                {
                    ParameterInfo parameterInfo = commissioningInfo.Parameters.FirstOrDefault(p => p.Name.Equals(parameter.Name));
                    if (parameterInfo != null)
                        parameter.Watch = createWatch?.Invoke(parameterInfo);
                }

                // SetProfile reports an error as a non-empty string, and any such text aborts the
                // load.
                if (!string.IsNullOrWhiteSpace(SetProfile()))
                {
                    DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Critical, DialogButton.Ok));
                    Close();
                    return;
                }

                // Turns on monitoring in the order the parameters have in data.Parameters. First
                // throws if a profile parameter is not in data.Parameters, and that exception
                // reaches the outer catch. Parameters without a watch are skipped.
                foreach (ProfileParameter profileParameter in ActiveProfile.Parameters.OrderBy(pp =>
                   data.Parameters.IndexOf(data.Parameters.First(p => p.Name.Equals(pp.Name)))).ToArray())
                {
                    if (profileParameter.Watch != null)
                        profileParameter.Watch.IsMonitored = true;
                        
                }           

                // Unsubscribes itself on the first call, so FirstMonitoringCompleted is set only
                // once per open. It is subscribed before StartMonitoring so that the first
                // completion cannot be missed.
                void OnFirstMonitoringCompleted(object sender, EventArgs eventArgs)
                {
                    FirstMonitoringCompleted = true;
                    HttpManager.FirstMonitoringCompleted -= OnFirstMonitoringCompleted;
                }

                HttpManager.FirstMonitoringCompleted += OnFirstMonitoringCompleted;

                // Signals that loading has finished before monitoring starts producing values.
                OnLoadCompleted();
                HttpManager.StartMonitoring();
            }
            catch (Exception)
            {
                // Any exception from the steps above ends here with the same critical dialog and
                // Close. The exception itself is not shown to the user.
                DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Critical, DialogButton.Ok));
                Close();
            }
        }

        /// <summary>
        /// Static and therefore shared by all instances. OpenWorkspaceObjectsOverride overwrites it
        /// on each call.
        /// </summary>
        static public MobileWorkspace newMobileWorkspace;
        #endregion

        #region Modbus

        /// <summary>
        /// Reads the monitor log over Modbus and merges file alarms into the chart layout. It then
        /// builds parameters and profiles in BeginActions from mainLayout and the ISAI slave
        /// points. There is no try/catch here, so exceptions from parsing or lookups propagate to
        /// the caller.
        /// </summary>
        protected virtual void OpenModbusWorkspaceObjectsOverride(Pribero.Compiler.DataModel.ISAI_section_list sectionList, LanguageData[] metricsLanguages, LanguageData[] chartsLanguages,
            ModbusReportSlaveResponse slaveIDResponse, CommissioningLayoutInfo mainLayout, ChartsLayoutInfo chartsLayout, LoadingOperation operation, List<string> favoriteParams = null, List<ChartData> fileAlarms = null, bool isAlarmsMerged = false)
        {
            // Reader passed to ConfigureMonitorLog. It returns null on success, CommunicationError
            // when no data came back, and LogFileError when ReadLog throws, with data set to null
            // in the failure cases.
            string readLog(uint offset, uint size, out byte[] data)
            {
                try
                {
                    // The uint arguments are cast to int in unchecked context, so a value above
                    // int.MaxValue becomes negative. Size is passed before offset.
                    data = LegacyManager.ReadLog((int)size, (int)offset, slaveIDResponse.SlaveAddress);
                    return data != null ? null : ApplicaStrings.CommunicationError;
                }
                catch (Exception)
                {
                    data = null;
                    return ApplicaStrings.LogFileError;
                }
            }

            operation.Message = ObvaVex.Commissioning.Resources.CommissioningStrings.OpeningMonitorLog;
            MonitorLog monitorLog = ConfigureMonitorLog(operation, readLog);
            ParametersLayoutInfo parametersLayout = this.CreateParametersLayout(mainLayout);


            ChartData[] charts;


            // Charts come from chartsLayout with chartsLanguages. File alarms are merged only when
            // isAlarmsMerged is false on entry.
            List <ChartData> chartsList= this.ChartsLoader(chartsLayout, false, chartsLanguages).ToList();
            if (chartsList != null && isAlarmsMerged==false)
            {
                // Each alarm keeps only the Pars lines whose parameter appears in the first
                // chart's layout. An empty chart list drops every line. Example: the first chart
                // shows P1 and P2, and an alarm has P2 and P5, so only P2 stays.
                fileAlarms?.ForEach(fileAlarm => fileAlarm.Pars.Lines = fileAlarm.Pars.Lines.ToList().Where(line => chartsList.Count > 0 && chartsList[0].Layout.Lines.Any(lay => lay.Parameter == line.Parameter)).ToArray());

                // Alarms left with no Pars lines are removed before merging. An alarm whose
                // Pars.Lines is null is kept.
                fileAlarms?.RemoveAll(f =>
                {
                    if(f.Pars.Lines != null && f.Pars.Lines.Length == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });

                // Repeats whole passes over the alarms while there are fewer than 32 charts and
                // alarms remain. Each pass may add lines to charts or add new charts.
                while (chartsList.Count < 32 && fileAlarms != null && fileAlarms.Any())
                {
                    int i = 0;
                    isAlarmsMerged = false;
                    do
                    {
                        int lineIndex = 0;
                        bool alarmRemoved = false;
                        // The loop stops early once the alarm is removed, because fileAlarms[i]
                        // then refers to the next alarm.
                        while (!alarmRemoved && lineIndex < fileAlarms[i].Layout.Lines.Length)
                        {
                            // Placement is attempted only when FileAlarmAlreadyAdded returns true
                            // for this line.
                            if (FileAlarmAlreadyAdded(fileAlarms[i].Layout.Lines[lineIndex].Parameter, lineIndex, chartsList, fileAlarms[i]))
                            {
                                int temporaryIndex = 0;
                                bool isFounded = false;

                                // Looks for the first chart with the same Task as the alarm. Only
                                // that chart is examined.
                                while (temporaryIndex < chartsList.Count && isFounded == false)
                                {
                                    if (chartsList[temporaryIndex].Task == fileAlarms[i].Task)
                                    {
                                        int secondTemporaryIndex = 0;
                                        isFounded = true;

                                        // Walks the chart's lines. If the parameter is already
                                        // present, nothing is added. At the last line, the
                                        // parameter is appended only when the chart has fewer than
                                        // four lines. A chart with zero lines never enters this
                                        // loop, so nothing is appended to it.
                                        while (secondTemporaryIndex < chartsList[temporaryIndex].Layout.Lines.Length)
                                        {
                                            //If it is the parameter of the file we move to the next iteration.
                                            if (chartsList[temporaryIndex].Layout.Lines[secondTemporaryIndex].Parameter == fileAlarms[i].Layout.Lines[lineIndex].Parameter)
                                                break;

                                            // Else if the index + 1 is equal to the lenght.
                                            else if (secondTemporaryIndex + 1 == chartsList[temporaryIndex].Layout.Lines.Length)
                                            {
                                                // Example: a chart with P1, P2 and P3 receives P4
                                                // and now has four lines. A later line for the same
                                                // task finds four lines, and that chart is left as
                                                // it is.
                                                if (chartsList[temporaryIndex].Layout.Lines.Length < 4)
                                                {
                                                    // We append the element to the lines and we break from all for's.
                                                    chartsList[temporaryIndex].Layout.Lines = chartsList[temporaryIndex].Layout.Lines.Append(fileAlarms[i].Layout.Lines[lineIndex]).ToArray();
                                                    // The placed parameter is removed from the alarm's
                                                    // Pars. When none remain, the alarm is removed and
                                                    // alarmRemoved stops the loop over its lines.
                                                    fileAlarms[i].Pars.Lines = fileAlarms[i].Pars.Lines.Where(line => line.Parameter != fileAlarms[i].Layout.Lines[lineIndex].Parameter).ToArray();
                                                    if (fileAlarms[i].Pars.Lines.Length == 0)
                                                    {
                                                        fileAlarms.RemoveAt(i);
                                                        alarmRemoved = true;
                                                    }
                                                    isAlarmsMerged = true;
                                                    break;
                                                }
                                                break;
                                            }
                                            // Else we increment the index.
                                            else
                                                secondTemporaryIndex++;

                                            if (secondTemporaryIndex == chartsList[temporaryIndex].Layout.Lines.Length)
                                            {
                                                break;
                                            }

                                        }
                                    }
                                        //If the index is previous than the end we increment the index else we go out.
                                        if (temporaryIndex + 1 != chartsList.Count)
                                            temporaryIndex++;
                                        else if (chartsList[temporaryIndex].Layout.Lines.Length != 4)
                                            break;
                                        else
                                            break;
                                }

                                //If we didn't find the task in the charts list we must add it at the end if the chart count is less than 32.
                                if (isFounded == false && chartsList.Count < 32)
                                {
                                    // We create a chart element to add to the chartsList.
                                    ChartData chartFileAlarmsElement = new ChartData();
                                    // No chart has this task, so a new single-line chart is
                                    // created. It takes its task and title from the alarm and is
                                    // counted against the 32-chart limit.
                                    chartFileAlarmsElement.Task = fileAlarms[i].Task;
                                    chartFileAlarmsElement.Layout = new ChartLayoutInfo()
                                    {
                                        Lines = new[] {
                                                fileAlarms[i].Layout.Lines[lineIndex],
                                            },
                                        PauseOnWebPageLayout = false,
                                        Title = fileAlarms[i].Layout.Title,
                                    };
                                    chartsList.Add(chartFileAlarmsElement);
                                    // The placed line is removed from Pars, but the alarm stays in
                                    // the list here even if Pars becomes empty.
                                    fileAlarms[i].Pars.Lines = fileAlarms[i].Pars.Lines.Where(line => line.Parameter != fileAlarms[i].Layout.Lines[lineIndex].Parameter).ToArray();
                                    isAlarmsMerged = true;
                                }
                            }
                            // Moves on to the alarm's next layout line. Each line is visited once
                            // per pass.
                            lineIndex = lineIndex + 1;
                        }
                        // The index advances only when the current alarm was kept, because
                        // RemoveAt has shifted the next alarm into position i.
                        if (!alarmRemoved)
                            i++;
                    } while (chartsList.Count < 32 && fileAlarms != null && fileAlarms.Any() && i < fileAlarms.Count);

                    // A pass that merged nothing would be repeated forever.
                    if (!isAlarmsMerged)
                        break;
                }
            }

            charts = chartsList?.ToArray() ?? new ChartData[0];
            // Metric languages come first, then chart languages. Null arrays are skipped.
            List<LanguageData> concatenateLanguageData = new List<LanguageData>();
            if (metricsLanguages != null)
                concatenateLanguageData.AddRange(metricsLanguages);
            if (chartsLanguages != null)
                concatenateLanguageData.AddRange(chartsLanguages);

            charts.SetLanguagesForCharts(concatenateLanguageData);

            // Builds the workspace model from the charts and parameters prepared above. It runs
            // once, synchronously, from the final line of the method.
            void BeginActions()
            {
                IsConnectionAlive = true;

                // Indexes the ISAI ext entries by varId to look up descriptions. A duplicate varId
                // makes ToDictionary throw, and a missing section gives a null dictionary with
                // empty descriptions.
                Dictionary<string, Pribero.Compiler.DataModel.ISAI_ExtFileItemT> dictionary = sectionList?.isai_ext?.e?.ToDictionary(isai => isai.varId);


                // One ParameterData is built per layout parameter, sorted by Kind (null counts as
                // 0) and then by Name. Exponent comes from the layout Factor when one is set.
                // Otherwise it is 0.1 when the point has f specified, a type of Item3 or Item4,
                // and a main variable of type Item5 or Item15; in all other cases it is null.
                WorkspaceData data = new WorkspaceData()
                {
                    Parameters = (parametersLayout?.Layout?.Parameters.Select(layoutParam =>
                    {
                        // Matches the layout parameter to the Modbus slave point whose varId
                        // equals the layout name. Without a match, most layout fields are copied
                        // unchanged.
                        Pribero.Compiler.DataModel.ISAI_ModbusSlavePointT isaiPoint = sectionList?.isai_mbslave?.points?.FirstOrDefault(point => point.varId == layoutParam.Name);


                        // With a matching point, Kind is 0 for Item1, 1 for Item2, 2 for Item3,
                        // Item5 or Item7, and 3 for any other type. Dimension is 2 for Item5
                        // through Item8 and 1 otherwise. Read_Only is taken only when
                        // readonlySpecified is set. The profile fields are parsed with
                        // ushort.Parse, which throws on text that is not numeric or is above
                        // 65535.
                        return new ParameterData()
                        {
                            Layout = new ParameterLayoutInfo
                            {
                                Name = layoutParam.Name,
                                Kind = (isaiPoint == null) ? layoutParam.Kind : isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item1 ? 0 :
                                isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item2 ? 1 :
                                (isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item3 || isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item5 ||
                                isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item7) ? 2 : 3,
                                Dimension = (isaiPoint == null) ? layoutParam.Dimension : isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item5 || isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item6
                                || isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item7 || isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item8 ? 2 : 1,
                                Read_Only = (isaiPoint == null) ? layoutParam.Read_Only : isaiPoint.readonlySpecified ? isaiPoint.readonly__ : (bool?)null,
                                UdmID = (isaiPoint == null) ? layoutParam.UdmID : isaiPoint.udmid,
                                Visible = layoutParam.Visible,
                                AllowedValues = layoutParam.AllowedValues,
                                Exponent = (layoutParam.Factor != null) ? (float)layoutParam.Factor : (isaiPoint != null && (isaiPoint.fSpecified &&
                                            (isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item3 || isaiPoint.type == Pribero.Compiler.DataModel.ISAI_PointModbusTypeT.Item4)) &&
                                            (sectionList.isai_main.Items.FirstOrDefault((item) => item.id == isaiPoint.varId).type == Pribero.Compiler.DataModel.ISAI_VarTypeT.Item5 ||
                                             sectionList.isai_main.Items.FirstOrDefault((item) => item.id == isaiPoint.varId).type == Pribero.Compiler.DataModel.ISAI_VarTypeT.Item15)) ? (float)0.1
                                             : (float?)null,
                                ComputeValues = (isaiPoint == null) ? layoutParam.ComputeValues : null,
                                OrderCode = (isaiPoint == null) ? layoutParam.OrderCode : null,
                                Parametric = (isaiPoint == null) ? layoutParam.Parametric : false,
                                Profile = 0,
                                ProfileSet = (isaiPoint == null) ? layoutParam.ProfileSet : (isaiPoint.profilesSet == null) ? (ushort?)null : ushort.Parse(isaiPoint.profilesSet),
                                ProfileClear = (isaiPoint == null) ? layoutParam.ProfileClear : (isaiPoint.profilesClear == null) ? (ushort?)null : ushort.Parse(isaiPoint.profilesClear),
                                ProfileCat = (isaiPoint == null) ? layoutParam.ProfileCat : (isaiPoint.profilesCat == null) ? (ushort?)null : ushort.Parse(isaiPoint.profilesCat),
                                TranslationUDM = (isaiPoint == null) ? layoutParam.TranslationUDM : null,
                            },
                            Description = (isaiPoint == null) ? dictionary?.TryGetValue(layoutParam.Name, out Pribero.Compiler.DataModel.ISAI_ExtFileItemT item) == true ? item.d : String.Empty : dictionary?.TryGetValue(isaiPoint.varId, out Pribero.Compiler.DataModel.ISAI_ExtFileItemT point) == true ? point.d : String.Empty,
                        };
                    })?.OrderBy(item => item.Layout.Kind.GetValueOrDefault())?.ThenBy(item => item.Name)?.ToList() ?? new List<ParameterData>()).ToArray(),

                    Charts = charts,

                    Profiles =  sectionList.isai_mbslave.points.Select(x => sectionList.isai_layout?.parameters?.FirstOrDefault(p => p.name == x.varId)?.enumerations).Select(y => (y == null ? null : y.FirstOrDefault(z => z.table_type == ISAI_LAY_EnumTypeT.profile))).Where(v => v != null)?.Select(value => new ProfileData(value.value)).GroupBy(profile => profile.Name)?.Select(group => group.First())?.ToArray() ?? new ProfileData[] { },

                };

                // The named profiles come from the "profile" enumerations of the slave points, one
                // per distinct name. An unnamed profile with every parameter is put in front of
                // them.
                data.Profiles = new[] { new ProfileData(String.Empty) { Parameters = data.Parameters } }.Concat(data.Profiles).ToArray();

                // Holds the favorite names that exist in data.Parameters, in favoriteParams order.
                // LoadProfileWithMonitoredParameters receives them when (IsModalTabEnabled &&
                // ActiveTargetProfile == null) || ActiveVoiceProfile != null, because && binds
                // before ||. The monitoring loop below skips them. After that step another unnamed
                // all-parameter profile is prepended.
                List<string> favoritePluginParams = new List<string>();

                // Find Params that are favorites and not monitored.
                foreach (var favoriteParam in favoriteParams ?? new List<string>())
                {
                    var foundedParam = data.Parameters.FirstOrDefault(param => param.Name == favoriteParam);
                    if (foundedParam != null)
                    {
                        favoritePluginParams.Add(favoriteParam);
                    }
                }

                // Resolve profiles with only modbus requests for favorite params (if not selected target profile) and voice Profile 0 (for adding in read/write list).
                if (IsModalTabEnabled && ActiveTargetProfile == null || ActiveVoiceProfile != null)
                    data.Profiles = this.LoadProfileWithMonitoredParameters(data.Profiles, data.Parameters, mainLayout.Parameters.Select(param => param.Name).ToArray(), favoritePluginParams?.ToArray(), null);
                // Insert profile 0 (standard) at first position.
                data.Profiles = data.Profiles.Prepend(new ProfileData("") { Parameters = data.Parameters }).ToArray();

                List<Parameter> parameters = new List<Parameter>();
                // Each ParameterData is wrapped in one Parameter, and the profiles below reuse
                // these same instances.
                parameters.AddRange(data.Parameters.Select(parameter => new Parameter(this, parameter)));
                Workspace.Parameters.AddRange(parameters);

                List<Profile> profiles = new List<Profile>();
                // Each profile lists the workspace parameters whose names it contains, in
                // workspace order rather than in the profile's own order.
                profiles.AddRange(data.Profiles.Select(profile => new Profile(this, profile.Name, parameters
                    .Where(modelParameter => profile.Parameters.Select(modelProfileParameter => modelProfileParameter.Name)
                    .Contains(modelParameter.Name)).Select(modelParameter => new ProfileParameter(modelParameter)))));
                Workspace.Profiles.AddRange(profiles);


                // Removes itself after the first Modbus monitoring cycle. It is registered before
                // monitoring starts so that the first event is not missed.
                void OnFirstMonitoringCompleted(object sender, EventArgs eventArgs)
                {
                    FirstMonitoringCompleted = true;
                    LegacyManager.ModbusManager.FirstMonitoringCompleted -= OnFirstMonitoringCompleted;
                }

                LegacyManager.ModbusManager.FirstMonitoringCompleted += OnFirstMonitoringCompleted;

                // With no parameters, nothing is monitored. The warning appears only when
                // mainLayout named parameters but none produced a ParameterData.
                if (data.Parameters.Length > 0)
                {
                    SetProfileRefreshType();

                    List<string> monitoredParamList = mainLayout.Parameters.Select(monitored => monitored.Name).ToList();

                    // Monitoring is turned on in data.Parameters order for all active profile
                    // parameters except favorites. First throws if a profile parameter is missing
                    // from data.Parameters.
                    foreach (ProfileParameter parameter in ((IEnumerable<ProfileParameter>)ActiveProfile.Parameters).OrderBy(pp =>
                                                data.Parameters.IndexOf(data.Parameters.First(p => p.Name.Equals(pp.Name)))).ToArray())
                    {
                        if (parameter != null && favoritePluginParams.Contains(parameter.Data.Name) == false)
                            parameter.Watch.IsMonitored = true;
                    }
                }
                else if (mainLayout.Parameters.Length != 0)
                {
                    DialogService.ShowMessage(ApplicaStrings.MessageNoValidMarametersWereFoundInTheISAI, DialogMessageType.Warning, DialogButton.Ok);
                }

                // Hands the monitor log to the load-completed step before monitoring begins.
                this.OnLoadCompleted(monitorLog);
                // The returned task is discarded without being awaited, so this method does not
                // wait for monitoring to start or observe its exceptions.
                _ = HttpManager.StartMonitoring();
            }

            BeginActions();
        }

        #endregion
    }
}

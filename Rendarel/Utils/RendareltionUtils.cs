using Rendarel.Armilla;
using Rendarel.Services;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.CloudServices;
using ObvaVex.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Rendarel.Utils {
	public static class RendareltionUtils {
		public static bool CheckForCloudUpdates() {
			bool shouldNotify = false;
			try {
				WorkspacePackageProvider.GetAllLocalManagedPaths().ForEach(path => {
					ProductManifest manifest = ProductManifest.Load(path.ManifestFilePath) ?? ProductManifest.Load(path.PackageInfoFilePath);
					MobileSettingsService settingsService = new MobileSettingsService();

					string contentEnvironment;
					settingsService.TryGetValue("ContentEnvironment", out contentEnvironment, null);
					string contentTenant;
					settingsService.TryGetValue("ContentTenant", out contentTenant, null);
					string contentUser;
					settingsService.TryGetValue("ContentUser", out contentUser, null);
					string contentPassword;
					settingsService.TryGetValue("ContentPassword", out contentPassword, null);
					string contentToken;
					settingsService.TryGetValue("ContentToken", out contentToken, null);
					if(!string.IsNullOrWhiteSpace(contentToken) && MobileWorkspace.GetJwtExpirationDate(contentToken) < DateTime.UtcNow) {
						contentToken = MobileWorkspace.ArmillaLogin(settingsService, contentTenant, contentUser, contentPassword);
					}
					if(WorkspacePackageProvider.UpdateAvailable(path, out int cloudRevision, contentEnvironment, contentTenant, contentToken)) {
						settingsService.TryGetValue(RegistryKeys.GetProductKey("ContentUpdateCheck", path.OemId, path.ProductId, path.ProjectVersion), out int localCheckRevision, 0);
						if(localCheckRevision != cloudRevision) {
							shouldNotify = true;
							settingsService.TrySetValue(RegistryKeys.GetProductKey("ContentUpdateCheck", path.OemId, path.ProductId, path.ProjectVersion), cloudRevision);
						}
					}
				});
			} catch { }
			return shouldNotify;
		}

		public static bool UploadLogs() {
			string logsQueueFolder = PathUtils.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "LogsQueue");
			if(!Directory.Exists(logsQueueFolder)) {
				// Set the return boolean that indicates that the processing is finished to true, otherwise this method will call itself endlessly
				return true;
			}

			List<string> logsFilesCollection = Directory.GetFiles(logsQueueFolder, "*.ini").OrderBy(f => f).ToList();
			if(logsFilesCollection == null || logsFilesCollection.Count == 0) {
				// Set the return boolean that indicates that the processing is finished to true, otherwise this method will call itself endlessly
				return true;
			}

			bool result = true;
			foreach(string logFile in logsFilesCollection) {
				bool shouldDelete = false;
				bool hadAnyError = false;
				INIFile logINI = new INIFile { Encoding = Encoding.UTF8 };
				logINI.Load(logFile);

				(string DeviceUUID, string ProjectGUID, string ProjectCRC, string DeviceName) header = (
					logINI.GetField("HEADER", "DeviceUUID", (string)null),
					logINI.GetField("HEADER", "ProjectGUID", (string)null),
					logINI.GetField("HEADER", "ProjectCRC", (string)null),
					logINI.GetField("HEADER", "DeviceName", (string)null)
					);

				ulong parsedDeviceUUID = Convert.ToUInt64(header.DeviceUUID, 16);

				try {
					if(header.ProjectGUID != null && header.ProjectCRC != null) {
						using(var headResponse = ArmillaAPI.HeadModel(header.ProjectGUID, header.ProjectCRC).Result) {
							if(headResponse.StatusCode == HttpStatusCode.NotFound) {
								string stcFile = Directory.GetFiles(Path.GetDirectoryName(logFile), Path.GetFileNameWithoutExtension(logFile) + ".stc").FirstOrDefault();
								string i18nFile = Directory.GetFiles(Path.GetDirectoryName(logFile), Path.GetFileNameWithoutExtension(logFile) + ".sti18n").FirstOrDefault();

								if(!string.IsNullOrWhiteSpace(stcFile) && !string.IsNullOrWhiteSpace(i18nFile)) {
									using(var postResponse = ArmillaAPI.PostModel(header.ProjectGUID, header.ProjectCRC, File.ReadAllBytes(stcFile), File.ReadAllBytes(i18nFile)).Result) {
										if(postResponse.StatusCode != HttpStatusCode.OK) {
											continue;
										}
									}
								}
							}
						}
					}

					string jsonFile = Directory.GetFiles(Path.GetDirectoryName(logFile), Path.GetFileNameWithoutExtension(logFile) + ".json").FirstOrDefault();
					if(!string.IsNullOrWhiteSpace(jsonFile)) {
						using(var postResponse = ArmillaAPI.PostLogs(parsedDeviceUUID, File.ReadAllText(jsonFile)).Result) {
							if(postResponse.StatusCode == HttpStatusCode.OK || postResponse.StatusCode == HttpStatusCode.NotFound) {
								shouldDelete = true;
							}
						}
					}		

					if(!string.IsNullOrWhiteSpace(header.DeviceName)) {
						using(var deviceResponse = ArmillaAPI.PatchDevice(parsedDeviceUUID, header.DeviceName).Result) {
							switch(deviceResponse.StatusCode) {
								case HttpStatusCode.OK:
								case HttpStatusCode.NotFound:
									if(string.IsNullOrWhiteSpace(jsonFile)) {
										shouldDelete = true;
									}
									break;

								default:
									hadAnyError = true;
									break;
							}
						}
					}
				} catch {
					hadAnyError = true;
					continue;
				} finally {
					if(shouldDelete) {
						string[] ldata = Directory.GetFiles(Path.GetDirectoryName(logFile), Path.GetFileNameWithoutExtension(logFile) + ".*");
						foreach(string d in ldata) {
							if(hadAnyError && d == logFile) {
								result = false; // I got an error so the method returns false, since there are still pending logs in the queue
								continue;
							}

							File.Delete(d);
						}
					} else {
						result = false; // Login to the cloud fail so the method returns false as well since there are still pending logs in the queue
					}
				}
			}
			return result;
		}

		public static bool UploadCrashLogs() {
			string crashLogsQueueFolder = PathUtils.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "CrashLogsQueue");
			if(!Directory.Exists(crashLogsQueueFolder)) {
				// Set the return boolean that indicates that the processing is finished to true, otherwise this method will call itself endlessly
				return true;
			}

			List<string> logsFilesCollection = Directory.GetFiles(crashLogsQueueFolder, "*.txt").OrderBy(f => f).ToList();
			if(logsFilesCollection == null || logsFilesCollection.Count == 0) {
				// Set the return boolean that indicates that the processing is finished to true, otherwise this method will call itself endlessly
				return true;
			}

			bool result = true;
			foreach(string logFile in logsFilesCollection) {
				if(TryUploadFile(logFile, PathUtils.Combine("crash-logs", Path.GetFileName(logFile)))) {
					string[] ldata = Directory.GetFiles(Path.GetDirectoryName(logFile), Path.GetFileNameWithoutExtension(logFile) + ".*");
					foreach(string d in ldata) {
						File.Delete(d);
					}
				} else {
					result = false; // Login to the cloud fail so the method returns false as well since there are still pending logs in the queue
				}
			}
			return result;
		}


		public static bool UploadDeviceSystemErrors() {
			string systemErrorsQueueFolder = PathUtils.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "DeviceSystemErrors");
			if(!Directory.Exists(systemErrorsQueueFolder)) {
				// Set the return boolean that indicates that the processing is finished to true, otherwise this method will call itself endlessly
				return true;
			}

			List<string> systemErrsCollection = Directory.GetFiles(systemErrorsQueueFolder, "*.xml").ToList();
			if(systemErrsCollection == null || systemErrsCollection.Count == 0) {
				// Set the return boolean that indicates that the processing is finished to true, otherwise this method will call itself endlessly
				return true;
			}

			bool result = true;
			foreach(string systemErrsFile in systemErrsCollection) {
				if(!TryUploadFile(systemErrsFile, PathUtils.Combine("device-system-errors", Path.GetFileName(systemErrsFile)))) {
					result = false;
				} else {
					File.Delete(systemErrsFile);
				}
			}
			return result;
		}

		private static bool TryUploadFile(string filePath, string destinationFolderName) {
			bool result = false;
			try {
				using(var extraUploadResponse = ContentManagerApi.ExtraUpload(filePath, destinationFolderName).Result) {
					if(extraUploadResponse.StatusCode == HttpStatusCode.OK) {
						var uploadResult = JsonConvert.DeserializeObject<ExtraUploadResponse>(extraUploadResponse.Content.ReadAsStringAsync().Result);
						result = !string.IsNullOrWhiteSpace(uploadResult.Success);
					}
				}
			} catch {
				result = false;
			}
			return result;
		}
	}
}

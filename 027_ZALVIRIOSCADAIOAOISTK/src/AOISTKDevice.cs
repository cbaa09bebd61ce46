/*
 * Watches a configured folder for inspection report text files, parses each panel record into IO
 * tags, and moves each finished file to a backup folder. A second loop copies recent PNG images
 * from a picture folder to a local folder every five minutes. Init must run first because it loads
 * the settings that Start and both loops read. Both loops run until Stop sets _isStop or RunId no
 * longer matches the value captured at Start. The tag names looked up here match the Description
 * texts on ColumnEntity.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.IO.AOISTK
{
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
	public class AOISTKDevice : VirtualDevice<AOISTKDevice>
	{
		/// <summary>
		/// 是否停止所有线程任务
		/// </summary>
		private bool _isStop;

		/// <summary>
		/// Cleared by Init when the protocol config is missing or of another type; Start then
		/// launches no loops.
		/// </summary>
		private bool isValid = true;

        /// <summary>
		/// 协议配置
		/// </summary>
		private AOISTKDeviceSetting AOISTKDeviceSetting
		{
			get;
			set;
		}

		/// <summary>
		/// 创建地址
		/// </summary>
		public override void CreateDefaultAddresses()
		{
			IoTags.Add<Model.ColumnEntity>();
		}

		/// <summary>
		/// 初始化设备的通信参数
		/// </summary>
		public override void Init()
		{
			base.Init();
			if (Enable)
			{
				// The `as` cast yields null for a config of another type, so that case takes the
				// same failure path as a missing config.
				AOISTKDeviceSetting = ProtocolConfig as AOISTKDeviceSetting;
				if (AOISTKDeviceSetting == null)
				{
					isValid = false;
					Logger.Fatal("[" + Name + "]未找到协议配置DeviceSetting");
					return;
				}
				if (ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
				{
					base.CreateDefaultAddresses();
				}
			}
		}

		/// <summary>
		/// 启动设备
		/// </summary>
		public override void Start()
		{
			try
			{
				base.Start();
				if (isValid)
				{
					// Each loop keeps this value and goes on only while it still equals RunId, so
					// loops from an earlier run can end on their own.
					var runId = RunId;
					_isStop = false;
					// Both loops are started without being awaited; their errors are caught and
					// logged inside each loop.
					Task.Run(async () =>
					{
						await FileHandlerTask(runId);
					});

					Task.Run(async () =>
					{
						await CopyPictureFilesTask(runId);
					});
					Logger.Fatal("[" + Name + "][" + Description + "]启动成功");
				}
			}
			catch (Exception ex)
			{
				Logger.Fatal($"[{Name}]Start报错:{ex}");
			}
		}

		private async Task CopyPictureFilesTask(int runId)
		{
			if(!Directory.Exists(AOISTKDeviceSetting.PictureFloderPath))
			{
				Logger.Error("未找到图片文件夹路径：" + AOISTKDeviceSetting.PictureFloderPath + ",请检查(" + Name + ")图片路径是否正确！！！");
			}
			if (!Directory.Exists(AOISTKDeviceSetting.FTPPath))
			{
				Logger.Error("未找到FTP路径：" + AOISTKDeviceSetting.FTPPath + ",请检查(" + Name + ")FTP路径是否正确！！！");
			}
			else
			{
				// For example, an AssetsCode of "L1-AOI" gives FTPPath\ImageCopyFolder\L1.
				var ftpPictureDirectoryPath = System.IO.Path.Combine(AOISTKDeviceSetting.FTPPath, "ImageCopyFolder", AssetsCode.Split('-').ElementAtOrDefault(0));
				if (!Directory.Exists(ftpPictureDirectoryPath))
				{
					Directory.CreateDirectory(ftpPictureDirectoryPath);
				}
			}
			// The missing-folder errors above are logged once per start; the loop itself only
			// skips a pass while PictureFloderPath is absent.
			while (!_isStop && runId == RunId)
			{
				try
				{
					if(Directory.Exists(AOISTKDeviceSetting.PictureFloderPath))
					{
						// Rebuilt on every pass, so each folder's age is checked again the next
						// time.
						HashSet<string> deleteDateHashSet = new HashSet<string>();
						foreach (var item in Directory.EnumerateFiles(AOISTKDeviceSetting.PictureFloderPath, "*.png", SearchOption.AllDirectories))
						{
							var pictureFloderPath = Path.GetDirectoryName(item);
							if (!deleteDateHashSet.Contains(pictureFloderPath))
							{
								var directoryCreateDatetime = Directory.GetCreationTime(pictureFloderPath);
								// 1.5 days is 36 hours; once a folder is that old, its files are
								// skipped for the rest of this pass.
								if ((DateTime.Now - directoryCreateDatetime).TotalDays > 1.5)
								{
									deleteDateHashSet.Add(pictureFloderPath);
								}
								else
								{
									var fileCreateDatetime = File.GetCreationTime(item);
									// Inside a newer folder, a file older than 36 hours is still
									// left alone.
									if ((DateTime.Now - fileCreateDatetime).TotalDays > 1.5)
									{
										continue;
									}
									if (!Directory.Exists(AOISTKDeviceSetting.PictureLocalPath))
									{
										Directory.CreateDirectory(AOISTKDeviceSetting.PictureLocalPath);
									}
									Helper.FileCopyAndDel(item, AOISTKDeviceSetting.PictureLocalPath, 3);
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Fatal($"[{Name}]CopyPictureFiles报错:{ex}");
				}
				finally
				{
					// Runs after errors too, so a failing pass retries five minutes later; Stop
					// takes effect only after this wait.
					await Task.Delay(new TimeSpan(0, 5, 0));
				}

			}
		}

		private async Task FileHandlerTask(int runId)
		{
			while (!_isStop && runId == RunId)
			{
				try
				{
					// Oldest files by creation time are handled first; a missing FloderPath throws
					// here and is handled by the catch below.
					var fileInfoList = new DirectoryInfo(AOISTKDeviceSetting.FloderPath)
						.GetFiles("*.txt", SearchOption.AllDirectories)
						.OrderBy(u => File.GetCreationTime(u.FullName)).ToList();
					foreach(var fileInfo in fileInfoList)
                    {
						// Throwing ends the pass for every remaining file; the locked file stays
						// in place and is tried again after ScanRate.
						if (Helper.IsFileLocked(fileInfo.FullName))
						{
							throw new Exception("[" + fileInfo.FullName + "]正在被占用");
						}
						var fileText = File.ReadAllText(fileInfo.FullName);
						IoTags["当前文件"].UpdateIoTagValue(fileInfo.FullName);
						IoTags["Message"].UpdateIoTagValue("");
						// Splitting on the marker drops it, so each piece gets "PanelSN:" back
						// below; text before the first marker is skipped.
						var splitArray= fileText.Split(new string[] { "PanelSN:" }, StringSplitOptions.RemoveEmptyEntries);
						List<string> fileSplitList= new List<string>();
						foreach (var item in splitArray.Skip(fileText.StartsWith("PanelSN:") ? 0 : 1))
						{
							fileSplitList.Add("PanelSN:" + item.Trim());
						}
						foreach (var item in fileSplitList)
                        {
							// Empty lines are dropped, so indexes count only non-empty lines; a
							// record with fewer than 16 such lines throws, and the file is not
							// moved, so it fails again on every scan.
							var fileSplitArray = item.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
							// Keeps only the text between the first and second colon:
							// "PanelSN:ABC" gives "ABC", and any text after a second colon is
							// lost.
							IoTags["PanelSN"].UpdateIoTagValue(fileSplitArray[0].Split(':').ElementAtOrDefault(1));
							IoTags["PanelID"].UpdateIoTagValue(fileSplitArray[1].Split(':').ElementAtOrDefault(1));
							IoTags["ModelName"].UpdateIoTagValue(fileSplitArray[2].Split(':').ElementAtOrDefault(1));
							IoTags["ProgName"].UpdateIoTagValue(fileSplitArray[3].Split(':').ElementAtOrDefault(1));
							IoTags["Side"].UpdateIoTagValue(fileSplitArray[4].Split(':').ElementAtOrDefault(1));
							IoTags["Lane"].UpdateIoTagValue(fileSplitArray[5].Split(':').ElementAtOrDefault(1));
							IoTags["MachineName"].UpdateIoTagValue(fileSplitArray[6].Split(':').ElementAtOrDefault(1));
							IoTags["Operator"].UpdateIoTagValue(fileSplitArray[7].Split(':').ElementAtOrDefault(1));
							IoTags["InspectionDate"].UpdateIoTagValue(fileSplitArray[8].Split(':').ElementAtOrDefault(1));
							// BeginTime and EndTime store the whole line, label included, and are
							// not split on ':'.
							IoTags["BeginTime"].UpdateIoTagValue(fileSplitArray[9]);
							IoTags["EndTime"].UpdateIoTagValue(fileSplitArray[10]);
							IoTags["ReportResult"].UpdateIoTagValue(fileSplitArray[11].Split(':').ElementAtOrDefault(1));
							IoTags["ConfirmedResult"].UpdateIoTagValue(fileSplitArray[12].Split(':').ElementAtOrDefault(1));
							IoTags["TotalComponent"].UpdateIoTagValue(fileSplitArray[13].Split(':').ElementAtOrDefault(1));
							IoTags["ReportFailComponent"].UpdateIoTagValue(fileSplitArray[14].Split(':').ElementAtOrDefault(1));
							IoTags["ConfirmedFailComponent"].UpdateIoTagValue(fileSplitArray[15].Split(':').ElementAtOrDefault(1));
							// Lines from index 16 are written to Data one at a time until a
							// whitespace-only line ends the list.
							for (int i= 16;i < fileSplitArray.Length;i++)
                            {
								if(string.IsNullOrWhiteSpace(fileSplitArray[i]))
                                {
									break;
                                }
								IoTags["Data"].UpdateIoTagValue(fileSplitArray[i]);
							}
						}
						IoTags["Message"].UpdateIoTagValue("OK");
						// Runs only after every record parsed without error, so a failed file
						// stays in FloderPath.
						Helper.FileCopyAndDel(fileInfo.FullName, AOISTKDeviceSetting.FloderPath_Bak, 3);
						await Task.Delay(1000);
						if (_isStop || runId != RunId) break;
					}
				}
				catch (Exception ex)
				{
					Logger.Fatal("[" + Name + "]FileHandler报错:" + ex.Message);
					IoTags["Message"]?.UpdateIoTagValue(ex.Message);
					// In .NET, DirectoryNotFoundException derives from IOException, so a missing
					// folder also waits ten minutes, plus ScanRate in the finally block.
					if (ex is DirectoryNotFoundException || ex is System.IO.IOException)
					{
						await Task.Delay(new TimeSpan(0, 10, 0));
					}
				}
				finally
				{
					await Task.Delay(AOISTKDeviceSetting.ScanRate);
				}
			}
		}

		/// <summary>
		/// 终止设备
		/// </summary>
		public override void Stop()
		{
			base.Stop();
			// The loops read this flag only at their next check, which can come after a delay that
			// is already running.
			_isStop = true;
			Logger.Fatal("设备[" + Name + "][" + Description + "]停止");
		}
	}
}

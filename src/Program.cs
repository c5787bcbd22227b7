using System;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace XBMCLauncher {
	static class Program {
		[DllImport("user32.dll")] 
		static extern bool SetForegroundWindow(IntPtr hWnd);
		[DllImport("user32.dll")]
		static extern bool ShowWindow(IntPtr hWnd, int cmdShow);
		
		private const int SW_SHOWMAXIMIZED = 3;
		
		static void Main() {
			//See if we are running currently, if so, we'll set it to the foreground, 
			//else we'll attempt to launch it
			if(!BringProcessToForeground()) 
				OpenXbmc();
		}
		
		static bool BringProcessToForeground() {
			//May be more than one process, find the one that's not responding.  If it's us, it won't have finished starting up yet..
			var clients = Process.GetProcessesByName("XBMC");
			if(clients.Length > 0) {
				var process = clients[0];
				foreach(var p in clients)
				{
					if(!p.Responding) 
					{
						try {
							p.Kill();
						}
						catch {} //It may have ended whehn we checked if it responded
					}
					else
						process = p;
				}
				var handle = process.MainWindowHandle; 
	 			//Make sure it's not in system tray
				ShowWindow(handle, SW_SHOWMAXIMIZED); //Set it to maximized
				SetForegroundWindow(handle);
				return true;
			}
			return false;
		}
		
		static void OpenXbmc() {
			//Try to look for a path in the registry
			string regPath=null;
			var reg = Registry.CurrentUser.OpenSubKey(@"Software\XBMC");
			if(reg != null) {
				regPath = reg.GetValue("") as string;
				reg.Close();
				if(LaunchXbmcProcess(regPath + @"\XBMC.exe"))
					return;
			}
			//Default launch location
			string xbmcPath = @"C:\Program Files\XBMC\XBMC.exe";
			// Tried only after the 64-bit folder has no XBMC.exe.
			string xbmcPathx86 = @"C:\Program Files (x86)\XBMC\XBMC.exe";
			
			if(LaunchXbmcProcess(xbmcPath))
				return;
			LaunchXbmcProcess(xbmcPathx86);
		}
		
		static bool LaunchXbmcProcess(string path) {
			if(path != null && File.Exists(path)) {
				string arguments = "";
				var process = new Process();
				
				// The relative file name resolves against the current working directory, not the
				// launcher's folder.
				if(File.Exists("XBMCLaunchArgs.txt")) {
					using(var sr = File.OpenText("XBMCLaunchArgs.txt")) {
						// Only the first line is used as the argument string; an empty file gives
						// null, which starts XBMC with no arguments.
						arguments = sr.ReadLine();
						sr.Close();
					}
				}
				process.StartInfo = new ProcessStartInfo(path, arguments);
				process.Start();
				
				BringProcessToForeground();
				return true;
			}
			return false;
		}	
	}
}

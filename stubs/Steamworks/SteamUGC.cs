// Stand-in for Steamworks.NET's SteamUGC: the workshop's subscribed items are the subfolders of SteamLocal.workshopFolder.
using System;
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
	public static class SteamUGC
	{
		public static uint GetNumSubscribedItems() { return (uint)SteamLocal.InstalledItems().Count; }

		public static uint GetSubscribedItems(PublishedFileId_t[] pvecPublishedFileID, uint cMaxEntries)
		{
			List<ulong> items = SteamLocal.InstalledItems();
			uint count = (uint)Math.Min(Math.Min(items.Count, (long)cMaxEntries), pvecPublishedFileID.Length);
			for (int i = 0; i < count; i++) pvecPublishedFileID[i] = new PublishedFileId_t(items[i]);
			return count;
		}

		// The folder is given without a trailing separator; the time stamp is the folder's last
		// write in Unix seconds.
		public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
		{
			string folder = SteamLocal.ItemFolder(nPublishedFileID.m_PublishedFileId);
			if (folder == null || !Directory.Exists(folder))
			{
				punSizeOnDisk = 0;
				pchFolder = string.Empty;
				punTimeStamp = 0;
				return false;
			}
			punSizeOnDisk = SteamLocal.FolderSize(folder);
			pchFolder = folder;
			punTimeStamp = (uint)new DateTimeOffset(Directory.GetLastWriteTimeUtc(folder)).ToUnixTimeSeconds();
			return true;
		}
	}

	public static partial class SteamLocal
	{
		// Setting: the folder whose subfolders, named by published file id, are the subscribed items.
		public static string workshopFolder;

		static ulong lastItem;

		static void ResetWorkshop()
		{
			lastItem = 1000000000UL;
		}

		// Publishes a folder as a new workshop item of the local user, who is subscribed to it: the
		// folder is copied into the workshop folder under the new id. Returns PublishedFileId_t.Invalid
		// when no workshop folder is set or the content folder does not exist.
		public static PublishedFileId_t PublishWorkshopItem(string title, string description, string contentFolder, string previewFile)
		{
			ulong id = NewItemId();
			return InstallItem(id, contentFolder) == EResult.k_EResultOK ? new PublishedFileId_t(id) : PublishedFileId_t.Invalid;
		}

		internal static List<ulong> InstalledItems()
		{
			List<ulong> found = new List<ulong>();
			if (string.IsNullOrEmpty(workshopFolder) || !Directory.Exists(workshopFolder)) return found;
			foreach (string folder in Directory.GetDirectories(workshopFolder))
			{
				ulong id;
				if (ulong.TryParse(Path.GetFileName(folder), out id) && id != 0) found.Add(id);
			}
			found.Sort();
			return found;
		}

		internal static string ItemFolder(ulong id)
		{
			return string.IsNullOrEmpty(workshopFolder) ? null : Path.Combine(Path.GetFullPath(workshopFolder), id.ToString());
		}

		internal static ulong NewItemId()
		{
			List<ulong> installed = InstalledItems();
			if (installed.Count > 0) lastItem = Math.Max(lastItem, installed[installed.Count - 1]);
			return ++lastItem;
		}

		internal static EResult InstallItem(ulong id, string contentFolder)
		{
			string target = ItemFolder(id);
			if (target == null) return EResult.k_EResultFail;
			if (string.IsNullOrEmpty(contentFolder) || !Directory.Exists(contentFolder)) return EResult.k_EResultFileNotFound;
			if (Directory.Exists(target)) Directory.Delete(target, true);
			CopyFolder(Path.GetFullPath(contentFolder), target);
			return EResult.k_EResultOK;
		}

		internal static ulong FolderSize(string folder)
		{
			ulong size = 0;
			foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) size += (ulong)new FileInfo(file).Length;
			return size;
		}

		static void CopyFolder(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
			foreach (string folder in Directory.GetDirectories(from)) CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
		}
	}
}

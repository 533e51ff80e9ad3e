/*
 * Copies and deletes directory trees recursively. The public Copy picks a plain pass using
 * File.Copy or a force pass that streams each file's bytes; both create the target, recurse into
 * subdirectories and skip files of the directory being copied whose name or full path is listed to
 * be ignored. Delete chooses between the framework's empty-only delete, its recursive delete, or a
 * force pass that clears read-only attributes before removing files.
 */
using System.IO;
using System.IO.IsolatedStorage;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace Solnemex.Extension.Standard {
	public static class DirectoryExtensionn {
		/// <summary>
		/// Without an ignore list every file is copied.
		/// </summary>
		public static void Copy(string from, string to, bool force) { Copy(from, to, force, null); }

		/// <summary>
		/// With force, files are rewritten by reading them through a stream instead of by File.Copy.
		/// </summary>
		public static void Copy(string from, string to, bool force, params string[] ignoreFiles) {
			if(force) {
				CopyForce(from, to, ignoreFiles);
				return;
			}

			Copy(from, to, ignoreFiles);
		}

		private static void Copy(string from, string to, params string[] ignoreFiles) {
			// A missing source directory is not an error; nothing is copied.
			if(!Directory.Exists(from)) {
				return;
			}

			// CreateDirectory also makes missing parents and does nothing if the target already
			// exists.
			Directory.CreateDirectory(to);

			foreach(var childDir in Directory.GetDirectories(from)) {
				var dirName = Path.GetFileName(childDir);
				Copy(Path.Combine(from, dirName), Path.Combine(to, dirName));
			}

			foreach(var file in Directory.GetFiles(from)) {
				var filename = Path.GetFileName(file);
				var fromFilePath = Path.Combine(from, filename);

				// An ignore entry matches either the bare file name or the source path; a null
				// list ignores nothing.
				if(!ignoreFiles.IsNull() && ArrayExtension.Contains(ignoreFiles, (string item) => { return item == filename || item == fromFilePath; })) {
					continue;
				}

				var toFullPath = Path.Combine(to, filename);

				// The true flag overwrites an existing target file.
				File.Copy(fromFilePath, toFullPath, true);
			}
		}

		private static void CopyForce(string from, string to, params string[] ignoreFiles) {
			if(!Directory.Exists(from)) {
				return;
			}

			Directory.CreateDirectory(to);

			foreach(var childDir in Directory.GetDirectories(from)) {
				var dirName = Path.GetFileName(childDir);
				Copy(Path.Combine(from, dirName), Path.Combine(to, dirName));
			}

			foreach(var path in Directory.GetFiles(from)) {
				var filename = Path.GetFileName(path);

				if(!ignoreFiles.IsNull() && ArrayExtension.Contains
					(ignoreFiles, (string item) => { return item == filename || item == path; })) {
					continue;
				}

				var fromFullPath = Path.Combine(from, filename);
				var toFullPath = Path.Combine(to, filename);

				// The contents are copied byte for byte, so binary files are kept as they are.
				using(var fileStream = new FileStream(fromFullPath, FileMode.Open, FileAccess.Read, FileShare.Inheritable))
					using(var w = new FileStream(toFullPath, FileMode.Create, FileAccess.Write)) {
					// Copies in 80 KB chunks until Read returns 0 at end of file; only the bytes
					// actually read are written.
					var buffer = new byte[81920];
					int read;
					while((read = fileStream.Read(buffer, 0, buffer.Length)) > 0) {
						w.Write(buffer, 0, read);
					}
				}
			}
		}

		/// <summary>
		/// recursive=false requires an empty directory; forceDelete applies only when recursing.
		/// </summary>
		public static void Delete(string path, bool recursive = false, bool forceDelete = false) {
			// フラグが外れている場合、中のファイルが空でないとエラーになる
			if(!recursive) {
				Directory.Delete(path);
				return;
			}

			// フラグがはずれていても再帰的に削除する場合
			if(!forceDelete) {
				Directory.Delete(path, recursive);
				return;
			}

			// 削除フラグがonかつ再帰的に削除する場合
			DeleteForce(path);
		}

		private static void DeleteForce(string path) {
			// Children go first so each directory is emptied bottom-up before it is removed.
			foreach(var childDir in Directory.GetDirectories(path)) {
				DeleteForce(childDir);
			}

			foreach(var file in Directory.GetFiles(path)) {
				var info = new FileInfo(file);
				if(info.Exists) {
					// Read-only files are reset to Normal, since deleting them fails otherwise.
					if((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
						info.Attributes = FileAttributes.Normal;
					}

					info.Delete();
				}
			}

			Directory.Delete(path, true);
		}
	}
}

// Stand-in for the edtFTPnet library (namespace EnterpriseDT.Net.Ftp), which no package registry
// serves. It holds only what luaParser's Upload calls and hands the real work on to FluentFTP:
// connect to the host on FTP's port, log in, store one file in the mode and type that are set,
// overwriting an existing file and creating no folder, and quit. Errors come out as exceptions.
using System;
using System.Net;
using FluentFTP;

namespace EnterpriseDT.Net.Ftp
{
	public enum FTPConnectMode { ACTIVE, PASV }

	public enum FTPTransferType { BINARY, ASCII }

	public class FTPClient
	{
		private FtpClient ftp;

		public FTPConnectMode ConnectMode { get; set; }

		public FTPTransferType TransferType { get; set; }

		public FTPClient(string host)
		{
			ftp = new FtpClient(host);
		}

		public void Login(string user, string password)
		{
			ftp.Credentials = new NetworkCredential(user, password);
			ftp.Connect();
		}

		public void Put(string localPath, string remoteFile)
		{
			ftp.Config.DataConnectionType = ConnectMode == FTPConnectMode.PASV ? FtpDataConnectionType.PASV : FtpDataConnectionType.PORT;
			ftp.Config.UploadDataType = TransferType == FTPTransferType.ASCII ? FtpDataType.ASCII : FtpDataType.Binary;
			if(ftp.UploadFile(localPath, remoteFile, FtpRemoteExists.Overwrite, false) == FtpStatus.Failed){
				throw new Exception("Die Datei " + remoteFile + " konnte nicht gespeichert werden.");
			}
		}

		public void Quit()
		{
			ftp.Disconnect();
			ftp.Dispose();
		}
	}
}

/*
 * Moves local data files from an older app-data folder into a newer one whose path ends in
 * "Private", but only when the old folder's desk.mdb holds a server address other than two fixed
 * hosts. The constructor works out both folder paths. CheckUpdate first calls IsNeedCopyData,
 * which reads the old database through OleDb, and then CopyData2NewPath. GetOldServerAddressInfo
 * sets the shared connectionStr before it calls GetAddressOnly, so that order must hold.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using VellaLix.Service.Types;
using VellaLix.Utils.Common;
using GlobalDefs = VellaLix.Module.RestAPI.GlobalDefs;

namespace GalvelioClient.Common
{
    public class DataUpdateHelper
    {
        private const string DbFileName = "database.db";

        private const string DeskDbFileName = "desk.mdb";

        private const string DeskDbBackFileName = "desk_back.mdb";

        private const string ServerAddressTableName = "serverAddress12";

        private readonly string newDataPath;

        /// <summary>
        /// Empty unless the app-data path ends with "Private". Replace then strips every "Private"
        /// in the path, not just the suffix: "C:\Data\AppPrivate" becomes "C:\Data\App\".
        /// </summary>
        private readonly string oldDataPath = string.Empty;

        /// <summary>
        /// Stays null until GetOldServerAddressInfo assigns it; GetAddressOnly reuses it.
        /// </summary>
        private string connectionStr;
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("DataUpdateHelper");
        public DataUpdateHelper()
        {
            newDataPath = AppPathUtils.GetAppDataPath();
            // The test runs before a backslash is appended. A path that already ends in "Private\"
            // leaves oldDataPath empty, and IsNeedCopyData then returns false.
            if (newDataPath.EndsWith("Private"))
            {
                oldDataPath = newDataPath.Replace("Private", string.Empty);
            }
            if (!newDataPath.EndsWith("\\"))
            {
                newDataPath += "\\";
            }
            if (oldDataPath != string.Empty && !oldDataPath.EndsWith("\\"))
            {
                oldDataPath += "\\";
            }

            Log.Info($"oldDataPath:{oldDataPath}, newDataPath:{newDataPath}");
        }

        /// <summary>
        /// CopyData2NewPath has no catch, so a failing File.Copy throws out of this method to the
        /// caller.
        /// </summary>
        public void CheckUpdate()
        {
            if (IsNeedCopyData())
            {
                CopyData2NewPath();
            }
        }

        /// <summary>
        /// desk.mdb is copied last, since its presence in the new folder marks the copy as done: a
        /// failure partway leaves it out, and the next run copies what is still missing. A file
        /// the old folder lacks, or the new one already has, is passed over.
        /// </summary>
        private void CopyData2NewPath()
        {
            Log.Info($"create new dir:{newDataPath}");
            Directory.CreateDirectory(newDataPath);
            var sourceFileName = Path.Combine(oldDataPath, DeskDbBackFileName);
            var destFileName = Path.Combine(newDataPath, DeskDbBackFileName);
            Log.Info($"copy {sourceFileName} to {destFileName}");
            if (File.Exists(sourceFileName) && !File.Exists(destFileName)) File.Copy(sourceFileName, destFileName);
            sourceFileName = Path.Combine(oldDataPath, DbFileName);
            destFileName = Path.Combine(newDataPath, DbFileName);
            Log.Info($"copy {sourceFileName} to {destFileName}");
            if (File.Exists(sourceFileName) && !File.Exists(destFileName)) File.Copy(sourceFileName, destFileName);
            sourceFileName = Path.Combine(oldDataPath, DeskDbFileName);
            destFileName = Path.Combine(newDataPath, DeskDbFileName);
            Log.Info($"copy {sourceFileName} to {destFileName}");
            // This copy has no existence checks. IsNeedCopyData has already confirmed the target
            // is absent, and a non-null address shows the old database was readable.
            File.Copy(sourceFileName, destFileName);
        }


        /// <summary>
        /// Returns true only if the new folder ends with "Private\", it has no desk.mdb, the old
        /// folder exists, and the stored address is readable and matches neither fixed host. The
        /// database read comes last because it is the costly check.
        /// </summary>
        private bool IsNeedCopyData()
        {
            if (!newDataPath.EndsWith("Private\\"))
            {
                return false;
            }
            var file = new FileInfo(Path.Combine(newDataPath, DeskDbFileName));
            if (file.Exists)
            {
                return false;
            }

            if (string.IsNullOrEmpty(oldDataPath))
            {
                return false;
            }
            var oldDbDir = new DirectoryInfo(oldDataPath);
            if (!oldDbDir.Exists)
            {
                return false;
            }
            var serverAddressInfo = GetOldServerAddressInfo();
            // A null result (read error, empty table, no address) counts as no copy needed. The
            // comparisons are ordinal and case-sensitive.
            var result = serverAddressInfo != null && serverAddressInfo.mServerAddress != GlobalDefs.TorreRaZoneServerAddress
            && serverAddressInfo.mServerAddress != "cloud.vendor.example";
            Log.Info($"is need copy data:{result}");
            return result;
        }


        /// <summary>
        /// Reads the first row of the address table. JSON in the "address" column is used as a
        /// whole DBAddressInfo. Otherwise the column is treated as a plain address, with the ports
        /// taken from their own columns. Any exception is logged and yields null.
        /// </summary>
        private DBAddressInfo GetOldServerAddressInfo()
        {
            connectionStr =
                $"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={oldDataPath}{DeskDbFileName};Jet OLEDB:Database password=DB_PASSWORD_PLACEHOLDER";
            DBAddressInfo serverAddressInfo = null;
            OleDbConnection conn = null;
            try
            {
                var queryString = $"select * from {ServerAddressTableName}";
                conn = new OleDbConnection(connectionStr);
                var adapter = new OleDbDataAdapter(queryString, conn);
                conn.Open();

                var set = new DataSet();
                adapter.Fill(set, ServerAddressTableName);

                // Only the first row is used. On an empty table this indexer throws, and the catch
                // below turns that into a null result.
                var dataRow = set.Tables[ServerAddressTableName].Rows[0];

                // try to read server address information from json
                DBAddressInfo savedServerAddressInfo = null;
                var info = dataRow["address"].ToString();
                Log.Debug("queryString is:" + info);
                if (!string.IsNullOrEmpty(info))
                {
                    savedServerAddressInfo = (DBAddressInfo)JsonUtil.toObject(info, typeof(DBAddressInfo));
                }

                if (savedServerAddressInfo == null)
                {
                    // it's server address
                    var address = GetAddressOnly();
                    // GetAddressOnly returns null when the table has no rows and empty on error.
                    // Both cases leave serverAddressInfo null.
                    if (!string.IsNullOrEmpty(address))
                    {
                        serverAddressInfo = new DBAddressInfo();
                        if (CheckServerAddressExistPort(address))
                        {
                            var urlInfo = new UriBuilder(address);
                            serverAddressInfo.mServerAddress = urlInfo.Host;
                            serverAddressInfo.mHttpsPort = urlInfo.Port;
                        }
                        else
                        {
                            serverAddressInfo.mServerAddress = address;
                            serverAddressInfo.mServerAddress = dataRow["address"].ToString();
                        }

                        // A missing or non-numeric httpPort leaves mHttpPort at its default.
                        if (int.TryParse(dataRow["httpPort"].ToString(), out int httpPort))
                        {
                            serverAddressInfo.mHttpPort = httpPort;
                        }

                        // The httpsPort column overrides any port parsed from the address. With
                        // address port 8443 and a column value of 443, the mismatch is logged and
                        // 443 is kept.
                        if (int.TryParse(dataRow["httpsPort"].ToString(), out int httpsPort))
                        {
                            if (serverAddressInfo.mHttpsPort != httpsPort)
                            {
                                Log.Error($"httpsPort is different:HttpsPort from address:{serverAddressInfo.mHttpsPort},from row[httpsPort]: {httpsPort}");
                            }
                            serverAddressInfo.mHttpsPort = httpsPort;
                        }

                        serverAddressInfo.hadReplaceDomain = false;
                        serverAddressInfo.mDisplayAddress = serverAddressInfo.mServerAddress;
                    }
                }
                else
                {
                    serverAddressInfo = savedServerAddressInfo;
                }
            }
            catch (Exception e)
            {
                Log.Error($"get serverAddress error: {e}");
            }
            finally
            {
                // Runs on success and on failure, so the connection is closed either way.
                conn?.Close();
            }

            Log.Debug("getServerAddress:" + JsonUtil.toJson(serverAddressInfo));
            return serverAddressInfo;
        }

        /// <summary>
        /// Opens its own connection and reads the first row's "address" by ExecuteScalar. A
        /// non-string value throws on the cast, is logged, and leaves the result empty.
        /// </summary>
        private string GetAddressOnly()
        {
            OleDbConnection conn = null;
            var address = string.Empty;
            try
            {
                var queryString = $"select [address] from {ServerAddressTableName}";
                conn = new OleDbConnection(connectionStr);
                var command = new OleDbCommand(queryString, conn);
                conn.Open();
                address = (string)command.ExecuteScalar();
            }
            catch (Exception e)
            {
                Log.Error("error: " + e);
            }
            finally
            {
                conn?.Close();
            }

            return address;
        }

        private static bool CheckServerAddressExistPort(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }
            var startIndex = address.IndexOf("//", StringComparison.Ordinal);
            var lastPartOfAddress = address.IndexOf(value: ':', startIndex: startIndex < 0 ? 0 : startIndex);
            return lastPartOfAddress != -1;
        }
    }
}

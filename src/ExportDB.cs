/*
 * Uploads one or more local files to an FTP server. run splits a ';'-separated list of paths and
 * calls uploadFileToFtp for each file that exists. The server path is built from the saved
 * settings for address and Prefix plus the file's own name. uploadFileToFtp streams the file in
 * binary mode and reports failure through its out message. run keeps only the last error, so the
 * caller sees an empty message after a round with no failures.
 */
using System.IO;
using System;
using System.Net;

namespace SolneNo
{
    public class ExportDB
    {
        /// <summary>
        /// errorMessage starts empty, so SyncProcess.Export can treat an empty result as a
        /// successful round.
        /// </summary>
        public void run(String sourcefile, out String errorMessage)
        {
            errorMessage = String.Empty;
            // The default SOURCE_FILE holds two paths, so one call uploads both. An empty entry,
            // for example from a trailing ';', runs through the same try, so anything it throws is
            // caught and recorded.
            string[] paths = sourcefile.Split(';');
            foreach (string file in paths)
            {
                try
                {
                    FileInfo file_info = new FileInfo(file);
                    string fileError;
                    // Missing files are skipped silently, and files uploaded leave errorMessage untouched.
                    if (file_info.Exists && !uploadFileToFtp(Properties.Settings.Default.Username_ftp, Properties.Settings.Default.Password_ftp, Properties.Settings.Default.Endereco_FTP + Properties.Settings.Default.Prefix + file_info.Name, file, out fileError))
                        errorMessage = fileError;
                }
                catch (Exception ex)
                {
                    // After the loop errorMessage holds the last failure, even if a later file succeeds.
                    errorMessage = ex.Message;
                }
            }
        }



        /// <summary>
        /// Returns true only after every byte has been written and both streams are closed. Any
        /// exception in that block returns false with its message.
        /// </summary>
        public bool uploadFileToFtp(string user, string pass, string uploadpath, string sourcefilepath,
                                    out string errorMessage)
        {
            bool success = false;
            errorMessage = string.Empty;
            FileInfo file_info = new FileInfo(sourcefilepath);
            var request = (FtpWebRequest)WebRequest.Create(new Uri(uploadpath));
            request.Credentials = new NetworkCredential(user, pass);
            request.KeepAlive = false;
            // 20000 ms, so a server that does not answer ends the attempt after 20 seconds.
            request.Timeout = 20000;
            request.Method = WebRequestMethods.Ftp.UploadFile;
            // Binary mode sends the bytes unchanged, which the database files in SOURCE_FILE need.
            request.UseBinary = true;
            // The length is taken when file_info is created, before the file is opened for
            // reading.
            request.ContentLength = file_info.Length;

            // With a 2048-byte buffer, a 5000-byte file goes out as chunks of 2048, 2048 and 904
            // bytes.
            const int bufferSize = 2048;
            var buffer = new byte[bufferSize];
            //Codigo adicionado para verificar se se consegue abrir o ficheiro, se nao for possivel o a proxima linha bloqueia
            FileStream fsTest = new FileStream(sourcefilepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            // The test stream is opened outside any try. If it cannot be opened, the exception
            // leaves this method, and run's catch records it.
            try
            {
                fsTest.Close();
                fsTest.Dispose();
            }
            catch (Exception)
            {
            }

            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            var fileStream = new FileStream(sourcefilepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                Stream requestStream = request.GetRequestStream();
                int readBytes = fileStream.Read(buffer, 0, bufferSize);
                while (readBytes != 0)
                {
                    requestStream.Write(buffer, 0, readBytes);
                    readBytes = fileStream.Read(buffer, 0, bufferSize);
                }
                // The request stream is closed before success is set, so an error raised while
                // closing still returns false.
                requestStream.Close();
                requestStream.Dispose();
                fileStream.Close();
                fileStream.Dispose();
                success = true;
            }
            catch (Exception ex)
            {
                success = false;
                errorMessage = ex.Message;
            }
            finally
            {
                // Closing again is for the exception path. The empty catch keeps a cleanup error
                // from replacing the result already set.
                try
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
                catch (Exception)
                {
                }
            }

            return success;
        }
    }
}

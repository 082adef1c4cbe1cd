/*
 * Uploads a local file to an Aliyun OSS bucket and reports whether it succeeded within 30 seconds.
 * The upload runs as a lambda started with BeginInvoke. That lambda shares the stream, the success
 * flag and its own thread with the waiting method through captured variables. The stream is closed
 * in the outer finally. Any unsuccessful result replaces the shared static client before the next
 * call.
 */
using System;
using System.IO;
using Aliyun.OSS;
using System.Threading;
namespace DormeVo.Commons
{
    public class AliyunOSS
    {
        /// <summary>
        /// A single client for all callers, built from config when the type is first used;
        /// PutObject rebuilds it after any failure.
        /// </summary>
        private static OssClient ossClient = new OssClient(ConfigInfo.publicParam.aliyun_endPoint, ConfigInfo.publicParam.aliyun_accessKeyId, ConfigInfo.publicParam.aliyun_accessKeySecret);

        /// <summary>
        /// Returns true only if OSS answers with a non-empty ETag within 30 seconds; errors are
        /// logged, not thrown.
        /// </summary>
        public static bool PutObject(string filePath, string key)
        {
            FileStream objStream = null;
            bool isOk = false;
            try
            {
                Thread threadToKill = null;
                Action upload = () =>
                {
                    // The worker thread is recorded so the timeout branch can abort it.
                    threadToKill = Thread.CurrentThread;//获取当前线程
                    try
                    {

                        // FileShare.ReadWrite lets the file be opened while another process still
                        // has it open for writing.
                        objStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        ObjectMetadata objectMeta = new ObjectMetadata();
                        var result = ossClient.PutObject(ConfigInfo.publicParam.aliyun_bucketName, key, objStream, objectMeta);
                        if (result != null && !string.IsNullOrEmpty(result.ETag))
                        {
                            isOk = true;
                        }



                    }
                    catch (Exception ex)
                    {
                        Util.LogFile.WriteErrorLogMessage("阿里云进行对象存储失败," + ex.ToString());

                    }
                };//定义一个匿名方法
                var asyncResult = upload.BeginInvoke(null, null);//异步执行这个方法
                if (asyncResult.AsyncWaitHandle.WaitOne(30000))//等待30000ms
                {
                    // EndInvoke completes the asynchronous call; exceptions from the upload itself
                    // are already logged inside the lambda.
                    upload.EndInvoke(asyncResult);
                }
                else//超时采取的行动
                {
                    isOk = false;
                    threadToKill.Abort();
                    Util.LogFile.WriteErrorLogMessage("++++++=====++++阿里云进行对象存储30秒超时,文件" + filePath);
                }

            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("阿里云进行对象存储失败2," + ex.ToString());
            }
            finally
            {

                // The lambda never closes the stream, so it is released here after success, error
                // or timeout.
                if (objStream != null)
                {
                    objStream.Close();
                    objStream.Dispose();
                }
                // An error, a timeout or an empty ETag all lead to a fresh client for the next
                // upload.
                if (!isOk)
                {
                    ossClient = new OssClient(ConfigInfo.publicParam.aliyun_endPoint, ConfigInfo.publicParam.aliyun_accessKeyId, ConfigInfo.publicParam.aliyun_accessKeySecret);
                }
            }
            return isOk;
        }
    }
}

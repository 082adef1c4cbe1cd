// Stand-in for the Aliyun OSS SDK (package Aliyun.OSS.SDK), which no registry here serves; only
// what AliyunOSS.cs calls. The OSS server can't be reached, so PutObject keeps the object under a
// local folder, <folder>/<bucket>/<key>, where <folder> is the appSettings key "OssLocalFolder"
// (default: OssLocal under the temp folder), and returns the ETag OSS gives for a simple upload:
// the upper-case hex MD5 of the content. It makes no network call.
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;

namespace Aliyun.OSS
{
    public class OssClient
    {
        // The endpoint and keys are not used: nothing is sent.
        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
        }

        public PutObjectResult PutObject(string bucketName, string key, Stream content, ObjectMetadata metadata)
        {
            string folder = ConfigurationManager.AppSettings["OssLocalFolder"];
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Path.GetTempPath(), "OssLocal");
            string path = Path.Combine(folder, bucketName ?? "", key.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
            byte[] data;
            using (MemoryStream ms = new MemoryStream())
            {
                content.CopyTo(ms);
                data = ms.ToArray();
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            using (MD5 md5 = MD5.Create())
                return new PutObjectResult { ETag = BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "") };
        }
    }

    public class ObjectMetadata
    {
    }

    public class PutObjectResult
    {
        public string ETag { get; internal set; }
    }
}

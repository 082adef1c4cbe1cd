/*
 * Writes camera recognition images to disk under TerminalInformation.PhotoPath. Depending on the
 * ImageSizeIndex setting and the plate flag, it either stores the raw bytes or crops and scales
 * them to 1024x768. When uploading is enabled, it then starts a background thread that sends the
 * file over TCP to the first station marked as running. Save_Image handles a CameraResult with up
 * to two images and raises the shared SaveOutImageFinished event after the first image, while
 * Save_DeformityImage stores a stretched copy under an "n" prefix. The upload path runs
 * UpLoad_Image or UpLoad_DeformityImage, then Get_RunService_IP, then GetImageByte to build the
 * frame, then Send_ServiceRequest. The remaining static helpers convert, crop, flip and purge
 * images and folders.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;
using Util;
using DormeVo.Model;

using System.Net;
using System.Net.Sockets;
using DormeVo.BLL;
using DormeVo.Commons.VideoRecognition;
using System.Threading;
using System.Configuration;
using System.Windows.Forms;
using System.Collections.Concurrent;


namespace DormeVo.Commons
{
    /// <summary>
    /// 保存图像
    /// </summary>
    public class ImageInfo
    {

        /// <summary>
        /// Static, so every ImageInfo instance raises the same event; it fires synchronously on
        /// whichever thread called Save_Image.
        /// </summary>
        public static event SaveOutImageFinishedHandler SaveOutImageFinished;

        /// <summary>
        /// 保存外部图片识别结果
        /// </summary>
        /// <param name="objResult"></param>
        public void Save_Image(object objResult)
        {
            // The object parameter fits the ParameterizedThreadStart signature used for threads in
            // this class. An argument that is not a CameraResult throws at the cast and is only
            // logged.
            try
            {
                CameraResult cameraResult = (CameraResult)objResult;
                CameraImageResult cameraImageResult = cameraResult.cameraImageResult;
                CameraImageResult cameraImageResult2 = cameraResult.cameraImageResult2;

                if (cameraImageResult != null)
                {
                    // SaveImage catches its own exceptions, so the event below still fires when
                    // the bytes were empty, the file already existed or writing failed.
                    SaveImage(cameraImageResult);

                    if (SaveOutImageFinished != null)
                    {
                        // Openings by hand control save the image but do not notify subscribers.
                        if (cameraResult.openGateType != OpenGateType.HandControlOpenGate)
                        {
                            SaveOutImageFinished(cameraResult);
                        }
                    }
                }
                // The second image is saved whether or not the first one existed, and it never
                // raises the event.
                if (cameraImageResult2 != null)
                {
                    SaveImage(cameraImageResult2);
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("保存识别图像失败，" + ex.ToString());
            }
        }

        /// <summary>
        /// 保存识别到的图片
        /// </summary>
        /// <param name="cameraImageResult"></param>
        private void SaveImage(CameraImageResult cameraImageResult)
        {
            try
            {
                // Built by plain concatenation, so PhotoPath and FilePath must already end with a
                // separator; FilePath is the directory part, created here before the byte check.
                string filePath = TerminalInformation.PhotoPath + cameraImageResult.FilePath;
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }

                string fileName = filePath + cameraImageResult.imageName;
                // Empty or null bytes return silently after the directory exists: nothing is
                // logged and nothing is uploaded.
                if (cameraImageResult.bs_img == null || cameraImageResult.bs_img.Length == 0)
                    return;

                // An existing file is neither overwritten nor uploaded again, so a repeated call
                // with the same name has no effect beyond the log line.
                if (File.Exists(fileName))
                {
                    LogFile.WriteLogMessage("已经存在此图片，不重复处理。" + fileName);
                    return;
                }

                int imageSizeIndex = -1;
                try
                {
                    // Read on every call. A missing key makes int.Parse throw on null, and a
                    // non-integer value throws as well; both fall back to -1, which selects the
                    // crop-and-scale branch.
                    imageSizeIndex = int.Parse(System.Configuration.ConfigurationManager.AppSettings["ImageSizeIndex"]);
                }
                catch
                {
                    imageSizeIndex = -1;
                }

                // With setting 0 or a plate image, the received bytes are written unchanged
                // without being decoded; any other setting decodes them and redraws them at
                // 1024x768.
                if (imageSizeIndex == 0 || cameraImageResult.isplate)
                {
                    // FileMode.Create is reached only for a new file because of the existence
                    // check above; FileShare.ReadWrite lets other readers open it while it is
                    // written.
                    using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        fs.Write(cameraImageResult.bs_img, 0, cameraImageResult.bs_img.Length);
                        fs.Flush();
                        fs.Close();
                    }
                }
                else
                {
                    MemoryStream stream = null;
                    Image image = null;

                    try
                    {
                        stream = new MemoryStream(cameraImageResult.bs_img);
                        // Image.FromStream keeps reading from its stream, so the MemoryStream has
                        // to outlive the image.
                        image = Image.FromStream(stream);
                    }
                    catch (Exception ex1)
                    {
                        LogFile.WriteLogMessage("图片转换失败1," + ex1.ToString());
                        if (image != null)
                        {
                            image.Dispose();
                            image = null;
                        }
                    }
                    finally
                    {
                        // The image may still read the stream, so it is closed here only on failure.
                        if (image == null)
                        {
                            stream.Dispose();
                            stream.Close();
                        }
                    }
                    // A decode failure has already been logged and leaves nothing on disk, so the
                    // upload step is skipped.
                    if (image == null)
                    {
                        LogFile.WriteLogMessage("图片转换失败2");
                        return;
                    }

                    //图片需要处理，
                    SizeImageWithOldPercent(1024, 768, fileName, image, cameraImageResult.cameraIp);

                    if (image != null)
                    {
                        image.Dispose();
                        image = null;
                    }
                    // Released only after SizeImageWithOldPercent has copied and saved the pixels.
                    stream.Dispose();
                }

                // Logged even when SizeImageWithOldPercent caught a failure internally, because
                // that method only logs its own errors.
                LogFile.WriteLogMessage("保存压缩图片成功，" + fileName);

                // Uploads only from a client process with uploading switched on. The thread
                // receives the path relative to PhotoPath, and UpLoad_Image prefixes PhotoPath
                // again.
                if (ConfigInfo.IsUpLoadImage && !ConfigInfo.IsServer)
                {
                    //上传抓拍图片到运行服务端
                    Thread thread = new Thread(UpLoad_Image);
                    // A background thread, so a pending upload does not keep the process alive at
                    // exit.
                    thread.IsBackground = true;
                    thread.Start(cameraImageResult.FilePath + cameraImageResult.imageName);
                }

            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("保存识别图像失败，" + ex.ToString());
            }
        }

        /// <summary>
        /// 保存畸变矫正后的图片
        /// </summary>
        /// <param name="objResult"></param>
        public void Save_DeformityImage(object objResult)
        {
            // Serialises calls on the same instance, including the thread start at the end; calls
            // on different instances still run in parallel.
            lock (this)
            {
                DeformityImage deformityImage = (DeformityImage)objResult;
                // Used as a complete directory without the PhotoPath prefix that SaveImage adds.
                // The upload below instead sends currentFilePath, which the upload method resolves
                // against PhotoPath.
                string filePath = deformityImage.FilePath;
                if (!Directory.Exists(filePath))
                {
                    // Outside the try block, so a directory error propagates to the caller instead
                    // of being logged.
                    Directory.CreateDirectory(filePath);
                }
                try
                {
                    string fileName = filePath + deformityImage.imageName;
                    // Returning here leaves the lock and skips the upload step.
                    if (deformityImage.bs_img == null || deformityImage.bs_img.Length == 0)
                        return;

                    MemoryStream stream = null;
                    Image image = null;

                    // There is no catch here: a decode failure goes to the outer catch after the
                    // finally block below disposes the stream.
                    try
                    {
                        stream = new MemoryStream(deformityImage.bs_img);
                        image = Image.FromStream(stream);
                    }
                    finally
                    {
                        // The image may still read the stream, so it is closed here only on failure.
                        if (image == null)
                        {
                            stream.Dispose();
                            stream.Close();
                        }
                    }
                    if (image == null)
                    {
                        LogFile.WriteLogMessage("保存识别图像失败3");
                        return;
                    }

                    // Both using blocks dispose the decoded source and its stream once
                    // GetReducedImage has drawn into a new bitmap, and image now points at that
                    // copy. If GetReducedImage returns null, the Save call throws and is logged.
                    using (stream)
                    using (Image original = image)
                        image = GetReducedImage(1024, 768, original);
                    //保存文件，图片名字加‘n’前缀
                    deformityImage.imageName = "n" + deformityImage.imageName;
                    // imageName is changed on the passed object itself, so the upload below and
                    // the caller both see the "n"-prefixed name, while the success log still shows
                    // the unprefixed fileName.
                    image.Save(filePath + deformityImage.imageName, System.Drawing.Imaging.ImageFormat.Jpeg);
                    if (image != null)
                    {
                        image.Dispose();
                    }
                    LogFile.WriteLogMessage("保存压缩图片成功，" + fileName);
                }
                catch (Exception ex)
                {
                    LogFile.WriteLogMessage("保存识别图像失败，" + ex.ToString());
                }

                // Runs after the try/catch, so an upload is attempted even when decoding or saving
                // failed. Unlike SaveImage, there is no IsServer check here.
                if (ConfigInfo.IsUpLoadImage)
                {
                    //上传畸变图片到运行服务端
                    Thread thread = new Thread(UpLoad_DeformityImage);
                    thread.IsBackground = true;
                    thread.Start(deformityImage.currentFilePath + deformityImage.imageName);
                }
            }
        }
        /// <summary>
        /// 裁剪图片，并生成大小
        /// </summary>
        /// <param name="iWidth">输出宽度</param>
        /// <param name="iHeight">输出高度</param>
        /// <param name="imagePath">保存路径</param>
        /// <param name="img">原始图片</param>
        /// <param name="CameraID">相机ip</param>
        /// <returns></returns>
        public void SizeImageWithOldPercent(int iWidth, int iHeight, string imagePath, Image img, string CameraID)
        {
            try
            {
                // The pixels are copied into srcBitmap and then the caller's img is disposed, so
                // callers must not use that image after this call.
                using (Bitmap srcBitmap = new Bitmap(img))
                {
                    //释放原始图片
                    img.Dispose();
                    //建立画布
                    using (Bitmap destBitmap = new Bitmap(iWidth, iHeight))
                    {
                        using (Graphics g = Graphics.FromImage(destBitmap))
                        {
                            int x = 0;
                            // Skips the top 65 source rows.
                            int y = 65;

                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;
                            // Only the source origin is shifted; the width and height stay those
                            // of the full bitmap. For a 1920x1080 source, the region starting at
                            // row 65 is stretched to 1024x833, and only the top 768 rows of that
                            // fit the canvas. The scale is therefore 1024/1920 horizontally and
                            // 833/1080 vertically.
                            g.DrawImage(srcBitmap, new Rectangle(0, 0, iWidth, iHeight + y), new Rectangle(x, y, srcBitmap.Width, srcBitmap.Height), GraphicsUnit.Pixel);
                            g.Flush();
                            g.Dispose();

                            // Always JPEG, whatever extension imagePath carries.
                            destBitmap.Save(imagePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so SaveImage goes on to log success and upload.
                LogFile.WriteLogMessage("相机ip：" + CameraID + ",图片裁剪失败，" + ex.ToString());
            }
        }

        //压缩图片
        public static Bitmap SizeImageWithOldPercent(Image srcImage, int iWidth, int iHeight)
        {
            try
            {
                // Unlike the instance overload, this one leaves srcImage undisposed and returns a
                // new Bitmap that the caller owns.
                int imgWidth = srcImage.Width;
                int imgHeight = srcImage.Height;

                //先裁剪图片

                using (Bitmap cutBitmap = CutImage(srcImage, 0, 65, imgWidth, imgHeight))
                {
                    // CutImage clamps the height, so a 1920x1080 source yields a 1920x1015 cut,
                    // and the whole cut is scaled into iWidth x iHeight with no part drawn off the
                    // canvas. A source at most 65 rows tall makes CutImage return null, and
                    // drawing it throws.
                    Bitmap destBitmap = new Bitmap(iWidth, iHeight);
                    using (Graphics g = Graphics.FromImage(destBitmap))
                    {
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;
                        g.DrawImage(cutBitmap, new Rectangle(0, 0, iWidth, iHeight), new Rectangle(0, 0, cutBitmap.Width, cutBitmap.Height), GraphicsUnit.Pixel);

                        g.Dispose();  //此处需要释放，否则提示被占用
                    }
                    return destBitmap;
                }
            }
            catch (Exception)
            {
                // Any failure, including a null cut, returns null instead of throwing.
                return null;
            }
        }

        /// <summary>
        /// 裁剪图像
        /// </summary>
        /// <param name="image"></param>
        /// <param name="StartX"></param>
        /// <param name="StartY"></param>
        /// <param name="iWidth"></param>
        /// <param name="iHeight"></param>
        /// <returns></returns>
        public static Bitmap CutImage(Image image, int StartX, int StartY, int iWidth, int iHeight)
        {
            // Null input, or a start point outside the image, returns null instead of throwing.
            if (image == null)
            {
                return null;
            }
            int w = image.Width;
            int h = image.Height;
            if (StartX >= w || StartY >= h)
            {
                return null;
            }
            // Width and height are clamped to the image edge. For example, with h=1080, StartY=65
            // and iHeight=1080, iHeight becomes 1015. Negative starts are not checked here.
            if (StartX + iWidth > w)
            {
                iWidth = w - StartX;
            }
            if (StartY + iHeight > h)
            {
                iHeight = h - StartY;
            }

            try
            {
                // A zero or negative size makes the Bitmap constructor throw, which the catch
                // turns into null.
                Bitmap bmpOut = new Bitmap(iWidth, iHeight);
                using (Graphics g = Graphics.FromImage(bmpOut))
                {
                    g.DrawImage(image, new Rectangle(0, 0, iWidth, iHeight), new Rectangle(StartX, StartY, iWidth, iHeight), GraphicsUnit.Pixel);
                    g.Dispose();  //图片被占用，需要释放
                }
                return bmpOut;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// 获取图像
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Image GetImage(string path)
        {
            Image imgRet = null;
            try
            {
                // A missing file returns null at once; a decode error is swallowed and also yields
                // null.
                if (File.Exists(path))
                {
                    // The returned image was created from this stream, which is closed before the
                    // method returns.
                    FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                    imgRet = Image.FromStream(fs);
                    fs.Close();
                    fs.Dispose();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {

            }
            finally
            {
            }
            return imgRet;
        }
        /// <summary>
        /// image类型转换为二进制流
        /// </summary>
        /// <param name="Image"></param>
        /// <param name="imageFormat"></param>
        /// <returns></returns>
        public static byte[] ImageToBytes(Image Image, ImageFormat imageFormat)
        {
            // Null input returns null rather than an empty array.
            if (Image == null)
            {
                return null;
            }
            byte[] data = null;
            using (MemoryStream oMemoryStream = new MemoryStream())
            {
                // Saves a redrawn copy, so the output is encoded in imageFormat whatever the
                // source's original format was.
                using (Bitmap oBitmap = new Bitmap(Image))
                {
                    //建立副本                 
                    oBitmap.Save(oMemoryStream, imageFormat);
                    //将图像以指定的格式存入缓存内存流
                    oMemoryStream.Position = 0;
                    //设置留的初始位置
                    data = new byte[oMemoryStream.Length];
                    //将流的内容读到缓冲区
                    oMemoryStream.Read(data, 0, Convert.ToInt32(oMemoryStream.Length));
                    //将图像的内容从流中读取到缓冲区
                    oMemoryStream.Flush();
                }
            }
            // The buffer holds exactly the encoded length, read back from position 0.
            return data;
        }

        public static byte[] ImageToBytes(Image image)
        {
            // 检查图片的格式
            ImageFormat format = image.RawFormat;
            // The image is re-encoded in its own RawFormat. A format other than the five listed
            // writes nothing, so the result is an empty array. A null image throws on the
            // RawFormat access.
            using (MemoryStream ms = new MemoryStream())
            {
                if (format.Equals(ImageFormat.Jpeg))
                {
                    image.Save(ms, ImageFormat.Jpeg);
                }
                else if (format.Equals(ImageFormat.Png))
                {
                    image.Save(ms, ImageFormat.Png);
                }
                else if (format.Equals(ImageFormat.Bmp))
                {
                    image.Save(ms, ImageFormat.Bmp);
                }
                else if (format.Equals(ImageFormat.Gif))
                {
                    image.Save(ms, ImageFormat.Gif);
                }
                else if (format.Equals(ImageFormat.Icon))
                {
                    image.Save(ms, ImageFormat.Icon);
                }
                byte[] buffer = new byte[ms.Length];
                // Image.Save()会改变MemoryStream的Position，需要重新Seek到Begin
                ms.Seek(0, SeekOrigin.Begin);
                // Read starts from 0 only because of the Seek above.
                ms.Read(buffer, 0, buffer.Length);
                return buffer;
            }
        }
        /// <summary>
        /// 图片像素型数组转换为image
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public Image BytesToImage(byte[] buffer)
        {
            MemoryStream ms = null;
            Image image = null;
            try
            {
                ms = new MemoryStream(buffer);
                image = Image.FromStream(ms);
            }
            finally
            {
                // The stream is closed on success as well, so the returned image no longer has its
                // source stream open.
                ms.Close();
                ms.Dispose();
            }

            return image;
        }
        /// <summary>
        /// 图片流转换为文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public string CreateImageFromBytes(string fileName, byte[] buffer)
        {
            string newFileName = fileName;
            // Decoded only to detect the format; the file written below uses the original bytes.
            Image image = BytesToImage(buffer);
            ImageFormat format = image.RawFormat;
            //https://msdn.microsoft.com/en-us/library/system.drawing.imaging.imageformat(v=vs.110).aspx?cs-save-lang=1&cs-lang=csharp#code-snippet-2
            if (format.Equals(ImageFormat.Jpeg))
            {
                // The extension is appended to fileName; a format other than these five adds no
                // extension at all.
                newFileName += ".jpeg";
            }
            else if (format.Equals(ImageFormat.Png))
            {
                newFileName += ".png";
            }
            else if (format.Equals(ImageFormat.Bmp))
            {
                newFileName += ".bmp";
            }
            else if (format.Equals(ImageFormat.Gif))
            {
                newFileName += ".gif";
            }
            else if (format.Equals(ImageFormat.Icon))
            {
                newFileName += ".icon";
            }

            FileInfo file = new FileInfo(newFileName);
            // Creates the parent directory first, so a deep path does not make WriteAllBytes fail.
            System.IO.Directory.CreateDirectory(file.Directory.FullName);
            // The bytes are written unchanged and any existing file is overwritten; the returned
            // name includes the added extension.
            File.WriteAllBytes(newFileName, buffer);
            return newFileName;
        }
        /// <summary>
        /// 上传抓拍图片
        /// </summary>
        /// <param name="FilePathName"></param>
        public void UpLoad_Image(object FilePathName)
        {
            try
            {
                int pResult = -1;
                int pWriteByte = -1;
                // FilePathName is a path relative to PhotoPath, as passed by SaveImage.
                string CurrentFullName = TerminalInformation.PhotoPath + FilePathName;
                if (File.Exists(CurrentFullName))
                {
                    string ipList = Get_RunService_IP();
                    // With no running station, nothing is sent and nothing is logged.
                    if (ipList != string.Empty)
                    {
                        // Request type "1" becomes the raw byte 0x01 at the start of the frame.
                        List<byte> sendData = GetImageByte("1", FilePathName.ToString());
                        // Only the first running station receives the image; any further addresses
                        // are ignored.
                        string[] Service_IPs = ipList.Split(new char[] { ';' });

                        LogFile.WriteLogMessage("上传抓拍图片地址：" + Service_IPs[0]);

                        int Read_length = 0;
                        // The boolean result and all out values are discarded here, so a failed
                        // send only appears in Send_ServiceRequest's own log.
                        Send_ServiceRequest(Service_IPs[0]
                            , sendData.ToArray(), out Read_length, out pResult, out pWriteByte);
                    }
                }
                else
                {
                    LogFile.WriteLogMessage("没有找到对应的上传抓拍图片");
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("上传抓拍图片失败," + ex.ToString());
            }
        }


        /// <summary>
        /// 上传畸变图片
        /// </summary>
        /// <param name="FilePathName"></param>
        public void UpLoad_DeformityImage(object FilePathName)
        {
            try
            {
                int pResult = -1;
                int pWriteByte = -1;
                string CurrentFullName = TerminalInformation.PhotoPath + FilePathName.ToString();
                if (File.Exists(CurrentFullName))
                {
                    string ipList = Get_RunService_IP();
                    if (ipList != string.Empty)
                    {
                        // Uses the same request type 1 as UpLoad_Image, so the station receives
                        // both kinds of image in the same frame layout.
                        List<byte> sendData = GetImageByte("1", FilePathName.ToString());
                        string[] Service_IPs = ipList.Split(new char[] { ';' });

                        LogFile.WriteLogMessage("上传抓拍图片地址：" + Service_IPs[0]);

                        int Read_length = 0;
                        bool result_Task = Send_ServiceRequest(Service_IPs[0]
                            , sendData.ToArray(), out Read_length, out pResult, out pWriteByte);
                        // Logs the result of the exchange, which reports success as long as no
                        // exception occurred.
                        LogFile.WriteLogMessage("+++++====++++++======上传本地服务器：" + (result_Task ? "成功" : "失败"));
                    }
                }
                else
                {
                    LogFile.WriteLogMessage("没有找到对应的上传抓拍图片");
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("上传抓拍图片失败," + ex.ToString());
            }
        }

        /// <summary>
        /// 向运行服务端发送请求
        /// </summary>
        /// <param name="IpAddress"></param>
        /// <param name="sendbuffer"></param>
        /// <param name="State"></param>
        /// <param name="Daty"></param>
        /// <param name="Count"></param>
        /// <returns></returns>
        private bool Send_ServiceRequest(string IpAddress, byte[] sendbuffer, out int State, out int Daty, out int Count)
        {
            // All three out values stay at -1; only the return value carries a result.
            State = -1;
            Daty = -1;
            Count = -1;
            bool result = false;
            Socket clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                IPAddress ip = IPAddress.Parse(IpAddress);
                IPEndPoint endPoint = new IPEndPoint(ip, ConfigInfo.SerciceTcpPort);
                // Receive calls time out after 10 seconds with a SocketException, which turns into
                // false. No timeout is set for Connect.
                clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 10000);
                clientSocket.Connect(endPoint);
                clientSocket.Send(sendbuffer, sendbuffer.Length, SocketFlags.None);
                // Logs the first frame byte, which is the request type.
                LogFile.WriteLogMessage("向服务端发送数据请求:" + sendbuffer[0]);
                if (clientSocket.Connected)
                {
                    byte[] receiveBuffer = new byte[65536];
                    List<byte> receiveData = new List<byte>();
                    string receiveText = string.Empty;
                    // The loop ends when the peer closes (0 bytes), when <Data_EOF> has arrived
                    // (answered with <OK_EOF>), or when <OK_EOF> has arrived.
                    while (true)
                    {
                        int length = clientSocket.Receive(receiveBuffer, receiveBuffer.Length, SocketFlags.None);
                        if (length == 0)
                        {
                            break;
                        }
                        for (int i = 0; i < length; i++)
                        {
                            receiveData.Add(receiveBuffer[i]);
                        }
                        // The whole of receiveData is decoded and appended on each pass, so
                        // earlier chunks occur in receiveText more than once; the marker search
                        // still covers every byte received.
                        receiveText += System.Text.Encoding.UTF8.GetString(receiveData.ToArray());
                        if (receiveText.IndexOf("<Data_EOF>") > -1)
                        {
                            clientSocket.Send(System.Text.Encoding.UTF8.GetBytes("<OK_EOF>"));
                            break;
                        }
                        if (receiveText.IndexOf("<OK_EOF>") > -1)
                        {
                            break;
                        }
                    }
                    // True whenever the loop exits without an exception, including when the peer
                    // closes the connection without any marker.
                    result = true;
                    IPEndPoint remoteEndPoint = (IPEndPoint)clientSocket.RemoteEndPoint;
                    string remoteIp = remoteEndPoint.Address.ToString();
                    string remotePort = remoteEndPoint.Port.ToString();
                    // If no bytes arrived at all, indexing receiveData[0] throws, and the general
                    // catch below turns this into false.
                    LogFile.WriteLogMessage("收到:" + remoteIp + ":" + remotePort + "\n" + receiveData[0]);
                }
            }
            catch (SocketException ex)
            {
                LogFile.WriteLogMessage("客户端socket套接字错误," + ex.ToString());
                result = false;
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("客户端发送抓拍图片失败，服务IP:" + IpAddress + " | " + ex.ToString());
                result = false;
            }
            finally
            {
                if (clientSocket != null)
                {
                    // Shutdown is attempted only on a connected socket; the socket is disposed
                    // either way.
                    if (clientSocket.Connected)
                        clientSocket.Shutdown(SocketShutdown.Both);
                    clientSocket.Dispose();
                    clientSocket = null;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取运行服务端IP
        /// </summary>
        /// <returns></returns>
        private string Get_RunService_IP()
        {
            string IpList = string.Empty;
            try
            {
                DormeVo.BLL.pb_pstation bll = new DormeVo.BLL.pb_pstation();
                // Only stations with StationRun=1 are returned, in whatever order the query
                // yields.
                List<DormeVo.Model.pb_pstation> cameralist = bll.GetModelList("StationRun=1");
                foreach (DormeVo.Model.pb_pstation item in cameralist)
                {
                    IpList += item.IpAddress + ";";
                }
                if (IpList != string.Empty)
                {
                    // The addresses are joined as "A;B" with the trailing separator trimmed. An
                    // exception is logged, and whatever was collected up to that point is
                    // returned.
                    IpList = IpList.Trim(new char[] { ';' });
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("获取运行服务端IP失败，" + ex.ToString());
            }
            return IpList;
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="RequestType"></param>
        /// <param name="FilePathName"></param>
        /// <returns></returns>
        public List<byte> GetImageByte(string RequestType, string FilePathName)
        {
            List<byte> buffer = new List<byte>();//将属性值转换为buffer数据用来发送
            try
            {
                #region 组合发送数据
                //类型
                buffer.Add(byte.Parse(RequestType));
                //添加图片名称长度
                byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(FilePathName);
                // The name length is sent as ASCII decimal padded to three digits: a 25-byte name
                // becomes "025", which is 0x30 0x32 0x35. The receiver needs this fixed width to
                // split the name from the image bytes.
                byte[] B_nameLength = System.Text.Encoding.UTF8.GetBytes(((nameBytes.Length.ToString()).PadLeft(3, '0')));
                for (int i = 0; i < B_nameLength.Length; i++)
                {
                    buffer.Add(B_nameLength[i]);
                }
                //添加图片名称
                for (int i = 0; i < nameBytes.Length; i++)
                {
                    buffer.Add(nameBytes[i]);
                }
                //读取图片 
                string imagePath = TerminalInformation.PhotoPath + FilePathName;
                // If the file is missing, the frame still carries the header and the end marker,
                // but no image bytes.
                if (File.Exists(imagePath))
                {
                    FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    fs.Seek(0, SeekOrigin.Begin);
                    byte[] image_Data = new byte[fs.Length];
                    fs.Read(image_Data, 0, image_Data.Length);
                    fs.Close();
                    fs.Dispose();
                    //添加图片数据流
                    for (int i = 0; i < image_Data.Length; i++)
                    {
                        buffer.Add(image_Data[i]);
                    }
                }

                //添加结束符
                string dataEOF = "<Data_EOF>";
                byte[] dataEOF2 = System.Text.Encoding.UTF8.GetBytes(dataEOF);
                for (int i = 0; i < dataEOF2.Length; i++)
                {
                    buffer.Add(dataEOF2[i]);
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("发送图片转换失败," + ex.ToString());
            }
            return buffer;
        }

        /// <summary>
        /// 等比例缩放后图片
        /// </summary>
        /// <param name="Width">输出宽度</param>
        /// <param name="Height">最大高度</param>
        /// <param name="image">原始图片</param>
        /// <returns>返回等比例输出图片</returns>
        public Image GetReducedImage(int Width, int Height, Image image)
        {
            try
            {
                // The original is stretched to exactly Width x Height, so aspect ratio is not
                // kept: 1920x1080 becomes 1024x768. The transparent clear only shows for sources
                // with alpha, and callers save the result as JPEG.
                Bitmap destBitmap = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
                //在指定位置并且按指定大小绘制原图片的指定部分 
                Graphics graphicsObj = Graphics.FromImage(destBitmap);
                graphicsObj.Clear(Color.Transparent);
                graphicsObj.DrawImage(image, new Rectangle(0, 0, Width, Height));
                graphicsObj.Dispose();
                return destBitmap;
            }
            catch (System.Exception)
            {
                // Returns null on failure, and Save_DeformityImage then throws when it saves the
                // result.
                return null;
            }
        }

        /// <summary>
        /// Bitmap图片顺时针旋转九十度
        /// </summary>
        /// <param name="mybm">位图</param>
        /// <param name="width">位图宽度</param>
        /// <param name="height">位图高度</param>
        /// <returns></returns>
        public static Bitmap RevPic(Bitmap mybm, int width, int height)
        {
            // Each column is copied in reverse row order, so pixel (i, height-1) lands at (i, 0).
            // This mirrors the image top to bottom and keeps its width and height. width and
            // height must not exceed mybm's size, or GetPixel throws.
            Bitmap bm = new Bitmap(width, height);
            for (int i = 0; i < width; i++)
            {
                for (int j = height - 1, k = 0; j >= 0; j--)
                {
                    Color color = mybm.GetPixel(i, j);
                    // Alpha is dropped, so every output pixel is opaque.
                    bm.SetPixel(i, k++, Color.FromArgb(color.R, color.G, color.B));
                }
            }
            return bm;
        }

        /// <summary>
        /// 清除过去的的照片身份证和车牌
        /// </summary>
        /// <param name="baseDir"></param>
        /// <param name="days"></param>
        public static void ClearPictures(string baseDir, int days)
        {
            try
            {
                // Only the immediate subfolders of baseDir are examined; files directly in baseDir
                // are left untouched.
                if (string.IsNullOrEmpty(baseDir) || !Directory.Exists(baseDir)) { return; }
                DateTime now = DateTime.Now;
                DateTime dt;
                DirectoryInfo[] infos = new DirectoryInfo(baseDir).GetDirectories();
                foreach (DirectoryInfo info in infos)
                {
                    //确定是日期文件夹关键字
                    if (info.Name.Length < 8) { continue; }
                    // The first eight characters are read as a yyyyMMdd date by inserting slashes;
                    // folders whose names do not parse are kept.
                    if (DateTime.TryParse(info.Name.Substring(0, 8).Insert(4, "/").Insert(7, "/"), out dt))
                    {
                        // The parsed date is midnight, so days=0 deletes every dated folder up to
                        // and including today's, and days=1 keeps today's folder.
                        if (now >= dt.AddDays(days))
                        {
                            Directory.Delete(info.FullName, true);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Nested in ImageInfo, so subscribers must name it as
        /// ImageInfo.SaveOutImageFinishedHandler. They receive the whole CameraResult, including
        /// both images.
        /// </summary>
        public delegate void SaveOutImageFinishedHandler(CameraResult result);

    }
}

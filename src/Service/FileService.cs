/*
 * Builds a unique picture file path for each camera address and creates the folder on demand.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.IO;

namespace ElraRex.Service
{
    public class FileService
    {
        private MainVM MainVM = App._host.Services.GetService<MainVM>();

        public FileService()
        {
        }


        /// <summary>
        /// 获取保存图片的地址
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public string getSaveImgPath(string ip)
        {
            string basedir = "./pic";
            DateTime now = DateTime.Now;
            string name = String.Format("{0:yyyyMMddHHmmssffff}", now);
            // The name is the current time down to ten-thousandths of a second, followed by five
            // characters from StringUtils.GenerateRandom, giving for example
            // ./pic/<day>/<ip>/<stamp><suffix>.jpg.
            name += StringUtils.GenerateRandom(5);
            // The "./pic" base is relative, so the files land under the process working directory.
            string xcdir = basedir + "/" + now.ToString("yyyyMMdd") + "/" + ip+"/";
            if (!Directory.Exists(xcdir))
            {
                Directory.CreateDirectory(xcdir);
            }
            return xcdir + name + ".jpg";
        }

    }
}

/*
 * Checks the activation code held in the dictionary store under "author_code" against this machine
 * and a license server. The static get decrypts that code with DesUtils and splits it on '|' into
 * seven positional fields. The instance methods read those fields one key at a time, so the code
 * is decrypted again for every key. They compare the embedded UUID with SystemUtil.getUUID() and
 * blank the stored code when the two differ. synAuthor replaces the stored code with one returned
 * by the server, check_dateEnd grades it as absent, expired or needing activation, and
 * check_versionName_from_cloud_active copies its version name and end date into MainVM and reports
 * whether it is still valid.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows;
using Newtonsoft.Json.Linq;
using NewLife;
using ElraRex.Dao;
using ElraRex.Utils;
using ElraRex.ViewModel;
using Application = System.Windows.Application;
using Newtonsoft.Json;

namespace ElraRex.Service
{
    public class AuthorService
    {
        private ElraRex.ViewModel.MainVM MainVM = App._host.Services.GetService<ElraRex.ViewModel.MainVM>();
        private ElraRex.Dao.DictDao dictDao = App._host.Services.GetService<ElraRex.Dao.DictDao>();
        /// <summary>
        /// synAuthor posts the stored code here as JSON and stores the server's data field as the
        /// new code.
        /// </summary>
        private static String url = "http://license.example/open/as/my.gif";
        /// <summary>
        /// 与打开软件的电脑进行信息匹配
        /// 登录验证中遇到错误时调用此功能
        /// 用于解决：在开始工作时采用的激活码正常偶尔遇到错误的问题
        /// 说明：此方法与电脑信息进行匹配
        /// </summary>
        public void synAuthor()
        {
            String author_code = dictDao.get("author_code");
            if (author_code == null || author_code == "")
            {
                return;
            }
            String UUID = AuthorService.get(author_code, "UUID");
            String is_end = AuthorService.get(author_code, "is_end");
            String date_end = AuthorService.get(author_code, "date_end");
            String UUID_local = ElraRex.Utils.SystemUtil.getUUID();
            // A code that fails to decrypt or has fewer than seven fields yields nulls here, and
            // the method returns without touching the stored code.
            if (UUID == null || is_end == null || date_end == null)
            {
                return;
            }
            // A code bound to a different machine is blanked, so the other checks then see no
            // activation.
            if (UUID != UUID_local)
            {
                dictDao.put("author_code", "");
                return;
            }
            JObject o = new JObject();
            o["key"] = author_code;
            String postJson = JsonConvert.SerializeObject(o);
            String result = HttpUtils.HttpPost(url, postJson, "");
            if (result != null && result != "")
            {
                JObject jsonObject = JObject.Parse(result);
                // Only a reply whose code field is 0 is accepted, and its data is stored verbatim
                // as the new code. A reply that is not JSON makes JObject.Parse throw out of this
                // method.
                if (jsonObject != null && jsonObject.GetValue("code") != null && jsonObject.GetValue("code").ToInt() == 0)
                {
                    String author_code_cloud = jsonObject.GetValue("data").ToString();
                    dictDao.put("author_code", author_code_cloud);
                }
            }
        }
        /// <summary>
        /// 1.优先检查是否是到期；
        /// 2.返回1：表示过期；2：表示需要请求云端激活；
        /// </summary>
        /// <returns></returns>
        public int check_dateEnd()
        {
            String author_code = dictDao.get("author_code");
            if (author_code == null || author_code == "")
            {
                return 0;
            }
            String UUID = AuthorService.get(author_code, "UUID");
            String is_end = AuthorService.get(author_code, "is_end");
            String date_end = AuthorService.get(author_code, "date_end");
            String UUID_local = ElraRex.Utils.SystemUtil.getUUID();
            // An undecryptable code gives a null UUID, which counts as a mismatch unless getUUID
            // also returns null, so the stored code is cleared and 0 is returned.
            if (UUID != UUID_local)
            {
                dictDao.put("author_code", "");
                return 0;
            }
            if (is_end == "1")
            {
                return 1;
            }
            else
            {
                // Dates compare as yyyy-MM-dd strings, which order like dates only if date_end
                // uses the same zero-padded format. On the end date itself the result is 0, giving
                // 2, and a null date_end compares as smaller than any string, giving 1.
                if (DateTime.Now.ToString("yyyy-MM-dd").CompareTo(date_end) > 0)
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
            }
        }
        /// <summary>
        /// 1.检查本地保存的激活码，并写入版本名称与到期日期
        /// 2.未到期则返回true
        /// 3. 超出保存时间则返回false
        /// </summary>
        /// <returns>激活码是否有效</returns>
        public bool check_versionName_from_cloud_active()
        {
            String author_code = dictDao.get("author_code");
            if (author_code == null || author_code == "")
            {
                return false;
            }
            String UUID = AuthorService.get(author_code, "UUID");
            String is_end = AuthorService.get(author_code, "is_end");
            String date_end = AuthorService.get(author_code, "date_end");
            String version_name = AuthorService.get(author_code, "version_name");
            String UUID_local = ElraRex.Utils.SystemUtil.getUUID();
            if (UUID != UUID_local)
            {
                dictDao.put("author_code", "");
                return false;
            }
            // The version name and end date reach MainVM before validity is decided, so an expired
            // code still shows its values.
            MainVM.version_name = version_name;
            MainVM.date_end = date_end;
            if ( UUID != null && UUID != "" && is_end != null && is_end != "" && date_end != null && date_end != "")
            {
                String nowDateStr = DateTime.Now.ToString("yyyy-MM-dd");
                // The code is valid only while date_end is strictly after today, so on the end
                // date this returns false while check_dateEnd still returns 2.
                if (date_end.CompareTo(nowDateStr) > 0)
                {
                    return true;
                }
            }
            return false;
        }
        public static String get(String author_code, String key)
        {
            if (author_code == null || author_code == "")
            {
                return null;
            }
            String author_code_org = DesUtils.Decrypt(author_code);
            if (author_code_org == null || author_code_org == "")
            {
                return null;
            }
            // Fields by position are 0 active_code, 1 UUID, 2 time_active, 3 time_author, 4
            // date_end, 5 version_name and 6 is_end. For the plaintext A|B|C|D|E|F|G the key
            // date_end yields E, fields beyond the seventh are ignored, and an unknown key returns
            // null.
            String[] split = author_code_org.Split('|');
             
            if (split.Length < 7)
            {
                return null;
            }
            if ("active_code" == key)
            {
                return split[0];
            }
            if ("UUID" == key)
            {
                return split[1];
            }
            if ("time_active" == key)
            {
                return split[2];
            }
            if ("time_author" == key)
            {
                return split[3];
            }
            if ("date_end" == key)
            {
                return split[4];
            }
            if ("version_name" == key)
            {
                return split[5];
            }
            if ("is_end" == key)
            {
                return split[6];
            }
            return null;
        }

    }
}

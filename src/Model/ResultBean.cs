/*
 * Generic result envelope whose code and msg default to "100" and a success message. data starts
 * as null.
 */
using System;

namespace ElraRex.Model
{
    public class ResultBean
    {
        public String code
        {
            set; get;
        } = "100";
        public String msg
        {
            set; get;
        } = "操作成功";
        public Object data
        {
            set; get;
        }
    }
}

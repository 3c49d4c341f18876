/*
 * Reads and updates the gate-controller configuration for a wb_no in the local SQLite controller
 * table, using the helper shared by LocalDao subclasses.
 */
using ElraRex.Model;
using ElraRex.Utils;
using System.Collections.Generic;
using System.Linq;

namespace ElraRex.Dao
{
    /// <summary>
    /// SQLite开闸器表操作
    /// </summary>
    public class ControllerDao : LocalDao
    {
        private static string EscapeValue(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 查询设备
        /// </summary>
        /// <param name="wb_no"></param>
        /// <returns></returns>
        public Controller SelectOne(int wb_no = 1)
        {
            // Only the listed columns are selected, so other properties of the returned Controller
            // keep their defaults. The first row returned wins, and no row gives null.
            string sql = "select type, link_type, com, baud, ip, port_str, open_infrared, wb_no from controller where wb_no=" + wb_no;
            log.Info(sql);
            List<Controller> list = helper.Select<Controller>(sql);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;

        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="controller"></param>
        public void Update(Controller controller)
        {
            // Rows are matched by wb_no, not id, so every row with that wb_no receives these
            // values. open_infrared and wb_no are written unquoted.
            string sql = "update controller set type ='" + EscapeValue(controller.type) + "', link_type='" + EscapeValue(controller.link_type) + "', com='" + EscapeValue(controller.com) + "', baud='" + EscapeValue(controller.baud) + "', ip = '" + EscapeValue(controller.ip) + "', port_str='" + EscapeValue(controller.port_str) + "', open_infrared=" + controller.open_infrared + " where wb_no=" + controller.wb_no;
            log.Info(sql);
            helper.ExecuteNonQuery(sql);
        }
    }
}

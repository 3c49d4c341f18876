/*
 * Drives a relay board over Modbus for the red and green lights, the barrier and four inputs,
 * using RTU on a serial port when the controller's link_type is "串口" and TCP otherwise. The
 * constructor loads the controller row for mainVM.wb_no and connects; when no row exists it logs
 * and leaves the connection unset. Open and Close switch one coil of unit 1, and Red, Green,
 * OpenGateway and CloseGateway build timed sequences from them under _lockObject. That lock is
 * reentrant, so Close taking the same lock inside those sequences does not block.
 */
using Microsoft.Extensions.DependencyInjection;
using NewLife;
using NewLife.IoT.Protocols;
using NewLife.Log;
using NewLife.Serial.Protocols;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.Threading;
using Application = System.Windows.Application;

namespace ElraRex.Service
{
    public class RelayControllerService : IControllerService
    {
        private NewLife.IoT.Protocols.Modbus _modbus;
        private Controller controller;
        private ControllerDao controllerDao = App._host.Services.GetRequiredService<ControllerDao>();
        private NewLife.Log.ILog _log;
        private MainVM mainVM;
        
        public RelayControllerService(MainVM mainVM)
        {
            this.mainVM = mainVM;
            controller = controllerDao.SelectOne(mainVM.wb_no);
            if (controller == null)
            {
                ElraRex.Utils.log.Info("modbus继电器连接异常");
                return;
            }
            _log = new TextControlLog();
            Connect();
        }
        private object _lockObject = new object();
        public void Connect()
        {
            if (controller.link_type == "串口")
            {
                _modbus = new ModbusRtu { PortName = controller.com, Baudrate = controller.baud.ToInt(), Log = _log };
            }
            else
            {
                _modbus = new ModbusTcp { Server = "tcp://" + controller.ip + ":" + controller.port_str, Log = _log };
            }
            try
            {
                // A failed open is only logged and _modbus is kept, so later calls that fail are
                // logged by their own catch blocks.
                _modbus.Open();
                LogService.Info("控制器（数采控制器）连接成功，");
            }
            catch (Exception ex)
            {
                LogService.Warning("控制器（数采控制器）连接失败，" + ex.Message);
            }
        }

        public void Open(int n)
        {
            try
            {
                // 0xFF00 is the Modbus value for switching a coil on, and Close writes 0 to switch
                // it off.
                _modbus.WriteCoil(1, (ushort)n, 0xFF00);
            }
            catch (Exception ex)
            {
                log.Error("函数RelayControllerService.Open异常：" + ex.Message);
            }
        }
        public void Close(int n)
        {
            lock (_lockObject)
            {
                try
                {
                    _modbus.WriteCoil(1, (ushort)n, 0x00);
                }
                catch (Exception ex)
                {
                    log.Error("函数RelayControllerService.Close异常：" + ex.Message);
                }
            }
        }
        /// <summary>
        /// 控制红灯亮
        /// </summary>
        public void Red()
        {
            lock (_lockObject)
            {
                // Red switches coil 0 on, waits 200 ms and switches coil 1 off; Green does the
                // reverse, with the opposite states.
                Open(0);
                Thread.Sleep(200);
                Close(1);
            }
        }
        /// <summary>
        /// 控制绿灯亮
        /// </summary>
        public void Green()
        {
            lock (_lockObject)
            {
                Close(0);
                Thread.Sleep(200);
                Open(1);
            }
        }
        public void OpenGateway(int n)
        {
            lock (_lockObject)
            {
                // Gate n uses coil 2n to open and coil 2n+1 to close, each pulsed for
                // Constants.GATEWAY_PRESS_TIME. For n = 1 the open pulse goes to coil 2 and the
                // close pulse to coil 3.
                Open(n * 2);
                try
                {
                    Thread.Sleep(Constants.GATEWAY_PRESS_TIME);
                }
                catch { }
                Close(n * 2);
            }
        }
        public void CloseGateway(int n)
        {
            lock (_lockObject)
            {
                Open(n * 2 + 1);
                try
                {
                    Thread.Sleep(Constants.GATEWAY_PRESS_TIME);
                }
                catch { }
                Close(n * 2 + 1);
            }
        }
        /// <summary>
        /// 读取第n路输入
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public bool ReadIn(int n)
        {
            lock (_lockObject)
            {
                try
                {
                    // Reads four inputs from address 0 and picks index n - 1, so n runs from 1 to
                    // 4. Any other n throws inside the try, is logged, and returns false.
                    return _modbus.ReadDiscrete(1, (ushort)0, (ushort)4)[n - 1];
                }
                catch (Exception ex)
                {
                    log.Error("RelayController.readIn()读输入异常:" + ex.Message);
                    return false;
                }
            }
        }
        public bool[] ReadIn4()
        {
            // On a read failure an all-false array of four is returned.
            bool[] defaults = new bool[4];
            lock (_lockObject)
            {
                try
                {
                    return _modbus.ReadDiscrete(1, (ushort)0, (ushort)4);
                }
                catch (Exception ex)
                {
                    log.Info("RelayContoller.ReadIn4()读取输入异常：" + ex.Message);
                    return defaults;
                }
            }
        }
        bool IControllerService.ReadIn4()
        {
            return false;
        }
    }
}

/*
 * Collects desktop helpers for the WPF program: finding the install folder, deep-copying objects
 * by reflection, waiting until the mouse rests, reading the machine UUID, searching the visual
 * tree and downgrading the edition when the cloud check fails. The mouse wait is a blocking poll
 * that compares the cursor position once per second and counts still polls in the static
 * checkCount. The activation handlers switch between two dispatcher timers so that a deactivation
 * that outlasts its timer restarts the program. The service fields are resolved from App._host
 * when an instance is constructed, so the host must be built before any SystemUtil is created.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Application = System.Windows.Application;
using ElraRex.Service;
using Newtonsoft.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ElraRex.ViewModel;

namespace ElraRex.Utils
{
    public partial class SystemUtil
    {

        DispatcherTimer mousePositionTimer;

        /// <summary>
        /// Last cursor position seen; HasMouseMoved compares against it and replaces it on every
        /// change.
        /// </summary>
        Point mousePosition;

        private static string debugDir = "\\bin\\Debug";
        private static string releaseDir = "\\bin\\Release";
        private static string x86DebugDir = "\\bin\\x86\\Debug\\net472";
        private static string x86ReleaseDir = "\\bin\\x86\\Release\\net472";
        private static string x86DebugDir2 = "\\bin\\x86\\Debug";
        private static string x86ReleaseDir2 = "\\bin\\x86\\Release";

        DispatcherTimer deactivatedTimer;

        MainVM mainVM;

        private int daojishi;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetCursorPos(out MPoint mpt);

        public static string BaseDir()
        {
            // Strips build-output segments so a run from the build folder maps to the project
            // folder, e.g. "C:\app\bin\x86\Debug\net472\" becomes "C:\app\"; Replace is
            // case-sensitive and also removes matches in the middle of the path.
            return AppDomain.CurrentDomain.BaseDirectory.Replace(debugDir, "").Replace(releaseDir, "").Replace(x86DebugDir, "").Replace(x86ReleaseDir, "").Replace(x86DebugDir2, "").Replace(x86ReleaseDir2, "");
        }

        public static T DeepCopyByReflect<T>(T obj, Dictionary<object, object> copies = null)
        {
            //如果是字符串或值类型则直接返回
            if (obj == null || obj is string || obj.GetType().IsValueType)
            {
                return obj;
            }

            // The type needs a parameterless constructor. A field whose copy throws keeps its
            // default value in the copy. An object met again is given its first copy, so back
            // references do not recurse; static fields belong to no copy and are left alone.
            copies = copies ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (copies.TryGetValue(obj, out object copied))
            {
                return (T)copied;
            }
            // Registering the copy before its fields are filled lets a cycle back to obj find
            // retval instead of recursing forever.
            object retval = Activator.CreateInstance(obj.GetType());
            copies[obj] = retval;
            foreach (var field in obj.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
            {
                try
                {
                    field.SetValue(retval, DeepCopyByReflect(field.GetValue(obj), copies));
                }
                catch { }
            }
            return (T)retval;
        }

        /// <summary>
        /// Shared by every instance; -1 means no still poll has been counted yet, so the count
        /// reaches daojishi after daojishi+1 consecutive still polls.
        /// </summary>
        public static int checkCount = -1;

        /// <summary>
        ///    等待鼠标在指定秒数内没有移动
        /// </summary>
        public void MouseAndKeyNoMove(MainVM mainVM, int daojishi)
        {
            this.mainVM = mainVM;
            this.daojishi = daojishi;

            // Takes the starting position before the first poll, so that poll counts as still
            // unless the cursor moves in between.
            mousePosition = GetMousePoint();

            // Blocks the calling thread. With daojishi 3, still polls at about 0, 1, 2 and 3
            // seconds give counts 0 to 3, and the loop ends after roughly three seconds.
            while (true)
            {
                if (MousePositionTimedEvent(null, null))
                {
                    log.Info("鼠标" + daojishi.ToString() + "s没有移动");
                    break;
                }
                else
                {
                    try
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    catch
                    {

                    }
                }
            }
        }

        private bool MousePositionTimedEvent(object sender, EventArgs e)
        {
            if (!HasMouseMoved())
            {
                checkCount++;
                log.Info("无操作时间：" + checkCount.ToString());
                // On a match the counter is reset, so the next wait starts from scratch.
                if (checkCount == daojishi)
                {
                    checkCount = -1;
                    return true;
                }
            }
            else
            {
                // Any movement restarts the count, so only an unbroken still stretch ends the
                // wait.
                checkCount = -1;
                log.Info("检测到鼠标移动，重新计数");
                return false;
            }
            return false;
        }


        void deactivatedTimer_Tick(object sender, EventArgs e)
        {

            deactivatedTimer.Stop();
            // Starts a new instance of the program, then ends this one.
            System.Windows.Forms.Application.Restart();
            Application.Current.Shutdown();
        }
        void Application_Activated(object sender, EventArgs e)
        {
            mousePositionTimer.Start();
            deactivatedTimer.Stop();
        }
        void Application_Deactivated(object sender, EventArgs e)
        {
            // While the window is inactive, mouse polling by timer stops and the restart countdown
            // runs; Application_Activated reverses both.
            mousePositionTimer.Stop();

            deactivatedTimer.Start();
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MPoint
        {
            public MPoint(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }

            public int X;
            public int Y;
        }

        private bool HasMouseMoved()
        {
            Point newPos = GetMousePoint();
            if (newPos == mousePosition)
            {
                return false;
            }
            else
            {
                mousePosition = newPos;
                return true;
            }
        }

        public Point GetMousePoint()
        {
            MPoint p = new MPoint();
            // The returned success flag is not checked.
            GetCursorPos(out p);
            return new Point(p.X, p.Y);
        }

        public static string getUUID()
        {
            try
            {
                //创建 ManagementObjectSearcher 对象
                var searcher = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystemProduct");

                //遍历结果
                foreach (var obj in searcher.Get())
                {
                    //获取 UUID
                    var uuid = obj["UUID"];
                    if (uuid != null)
                    {
                        return uuid.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("获取主板UUID时发生错误: " + ex.Message);
            }

            return null;
        }

        public  static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            // Depth-first search that returns the first descendant of type childItem in child
            // order, or null if the subtree has none.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);



                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {



                    childItem childOfChild = FindVisualChild<childItem>(child);



                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// GetService gives null if MainVM is not registered, while GetRequiredService throws for a
        /// missing AuthorService.
        /// </summary>
        MainVM MainVM = App._host.Services.GetService<MainVM>();

        AuthorService authorService = App._host.Services.GetRequiredService<AuthorService>();

        /// <summary>
        /// 验证是否云端授权了高级版
        /// </summary>
        public void checkVersionName()
        {
            // Only a false cloud result changes anything; a true result leaves version_name as it
            // was.
            if (authorService.check_versionName_from_cloud_active())
            {
                return;
            }
            else
            {
                //云端未授权，改为免费版权限
                MainVM.version_name = "免费版";
            }
        }
    }
}

/*
 * Chooses the controller implementation from the controller row for mainVM.wb_no: type "数采控制器"
 * gets RelayControllerService, any other type gets SimpleControllerService, and the result is
 * stored on mainVM.controllerService.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System.Windows;
using Application = System.Windows.Application;

namespace ElraRex.Service
{
    public class ControllerService
    {
        public static ControllerDao controllerDao = App._host.Services.GetRequiredService<ControllerDao>();
        public void Init(MainVM mainVM)
        {
            Controller controller = controllerDao.SelectOne(mainVM.wb_no);
            if ("数采控制器" == controller.type)
            {
                mainVM.controllerService = new RelayControllerService(mainVM);
            }
            else
            {
                mainVM.controllerService = new SimpleControllerService(mainVM);
            }            
        }
    }
}

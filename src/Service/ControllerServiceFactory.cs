/*
 * Builds a fresh controller service for the controller row of mainVM.wb_no on each call:
 * RelayControllerService for type "数采控制器" and SimpleControllerService for any other type. It
 * returns the instance to the caller instead of storing it on mainVM as ControllerService.Init
 * does.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Dao;
using ElraRex.ViewModel;

namespace ElraRex.Service
{
    public class ControllerServiceFactory
    {
        public static ControllerDao controllerDao = App._host.Services.GetRequiredService<ControllerDao>();
        private static IControllerService instance;
        private static IControllerService relayControllerService;
        private static IControllerService plcControllerService;
        private static IControllerService simpleControllerService;
        public static IControllerService CreateInstance(MainVM mainVM)
        {
            ElraRex.Model.Controller controller = controllerDao.SelectOne(mainVM.wb_no);
            // A null type falls to the default branch.
            switch (controller.type)
            {
                case "数采控制器":
                    return new RelayControllerService(mainVM);
                default:
                    return new SimpleControllerService(mainVM);
            }
        }

    }
}

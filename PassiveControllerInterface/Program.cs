/*
 * Connects the data layer to the logic, asks for level 2 parameter access and shows the Advanced
 * screen until it closes.
 */
using System;
using System.Windows.Forms;
using PassiveControllerData;
using PassiveControllerLogic;

namespace PassiveControllerInterface
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            PCData data = new PCData();
            // With no argument the data layer keeps whatever port it chose on its own.
            if (args.Length > 0)
                data.SetPort(args[0]);
            PCLogic logic = new PCLogic(data);
            logic.UnlockParameterAccess(2);
            Application.Run(new Advanced(data, logic));
            // Application.Run blocks until the screen closes, so the data layer is stopped only
            // after the UI is gone.
            data.Terminate();
        }
    }
}

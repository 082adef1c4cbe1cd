using System;
using DormeVo.Commons;

namespace Example
{
    /// <summary>
    /// What a gate application does first: load the settings, classify a plate, record its entry
    /// on lane 1 of lot 1 and count the free spaces left.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string carCode = args.Length > 0 ? args[0] : "粤B12345";
            Console.WriteLine("settings loaded: " + ConfigInfo.Get_ConfigInfo());
            ModelInfo.Get_ConfigInfo();

            int carType = new ValidationGateClass().GetCarType(carCode);
            Console.WriteLine(carCode + " classified as car type " + carType);

            bool saved = CarInOutRecords.Save_CarInRecordByCarCode(1, 1, carCode, "", DateTime.Now, "", 0, "", "", 0, "", "", "", "");
            Console.WriteLine("entry recorded: " + saved);

            int free;
            CarInOutRecords.Edit_ParkingNumber(0, 1, 1, out free);
            Console.WriteLine("free spaces left: " + free);
        }
    }
}

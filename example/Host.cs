// The start: the host's part, as COM does it; reads "method|arg|arg" lines, prints "method: result"
using System;
using System.Linq;
using BlissRegistration;

class Host
{
    static void Main()
    {
        BlissRegistrationInterface registration = new BlissRegistration.BlissRegistration();
        for (string line; (line = Console.ReadLine()) != null; )
        {
            string[] call = line.Split('|');
            var method = typeof(BlissRegistrationInterface).GetMethod(call[0]);
            object[] args = method.GetParameters().Select(p => p.Position + 1 < call.Length
                ? Convert.ChangeType(call[p.Position + 1], p.ParameterType) : p.DefaultValue).ToArray();
            Console.WriteLine(call[0] + ": " + method.Invoke(registration, args));
        }
    }
}

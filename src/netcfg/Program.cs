using System;
using System.Management;

namespace  netcfg
{
    class Sample_ManagementClass
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint="ExitProcess", SetLastError=true)]
        public static extern void ExitProcess(int uexitcode);
        [STAThread]

		
        static void Main( string[] args )
        {
			uint rc1;
			uint rc2;
			ManagementScope scope = new ManagementScope("root\\cimv2");
 
            // Any argument count other than three prints an error and exits with code 2 before WMI
            // is touched.
            if(args.Length!=3)
            {
				Console.WriteLine("パラメータエラー");
				ExitProcess(2);
            }

            try
            {
                
                scope.Connect();

                ManagementClass wmiObj = new ManagementClass(scope,new ManagementPath("Win32_NetworkAdapterConfiguration"),null);

                ManagementObjectCollection objectCollection = wmiObj.GetInstances();
				int dhcp_flg =0;

				foreach(ManagementObject obj in objectCollection)
				{
					if((bool)obj.Properties["IPEnabled"].Value)
					{
						// Obtain in-parameters for the method
						string[] ip = new string[args.Length/2];
						// With three arguments, both args.Length/2 and args.Length/3 are 1, so
						// each array holds one element, taken from args 0, 1 and 2.
						string[] subnet = new string[args.Length/2];
						string[] gateway = new string[args.Length/2];
						

						//データ整形と静的ＩＰかＤＨＣＰかの判断
						for( int i = 0; i < args.Length/3; i++)
						{
							ip[i] = args[i*3];
							if(ip[i] != "0.0.0.0"){
								dhcp_flg = 1 ;
							}
							subnet[i] = args[i*3+1];
							if(subnet[i] != "0.0.0.0"){
								dhcp_flg = 1 ;
							}
							gateway[i] = args[i*3+2];
							if(gateway[i] != "0.0.0.0"){
								dhcp_flg = 1 ;
							}							
						}

						if(dhcp_flg != 0){
							// Execute the method and obtain the return values.
							object[] staticParams = { ip,subnet };
							object  result1 = obj.InvokeMethod("EnableStatic",staticParams);
							rc1 =(uint)result1; 
							switch (rc1)
							{
								case 0 :
									Console.WriteLine( "IPAddressを変更しました。再起動の必要はありません。" );
									break;
								case 1 :
									Console.WriteLine( "IPAddressを変更しました。システムを再起動してください。" );
									break;
								default :
									Console.WriteLine( "IPAddressを変更できませんでした。" );
									break;
							}

							object[] gatewayParams = { gateway };
							object  result2 = obj.InvokeMethod("SetGateways",gatewayParams);
							rc2 =(uint)result2; 
							switch (rc2)
							{
								case 0 :
									Console.WriteLine( "default gateway変更しました。再起動の必要はありません。" );
									break;
								case 1 :
									Console.WriteLine( "default gatewayを変更しました。システムを再起動してください。" );
									break;
								default :
									Console.WriteLine( "gatewayを変更できませんでした。" );
									break;
							}

							// Example: rc1 of 1 and rc2 of 0 gives exit code 1000, and a 2 from
							// either call gives 2.
							if(rc1 == 0 && rc2 == 0){
								 ExitProcess(0); 
							}else if(rc1 == 2 || rc2 == 2){
								 ExitProcess(2); 
							}else{
								 ExitProcess(1000); 
							}



						}else{
							 // Every branch of this switch ends the process, so no second adapter
							 // is reached.
							 object[] dhcpParams = {0};
							 object result3 = obj.InvokeMethod("EnableDHCP",dhcpParams);
							 rc1 =(uint)result3; 
							 switch (rc1)
							 {
								 case 0 :
									 ExitProcess(0); Console.WriteLine( "0" );
									 break;
								 case 1 :
									 ExitProcess(1000); Console.WriteLine( "1" );
									 break;
								 default :
									 ExitProcess(2); Console.WriteLine( "2" );
									 break;
							 }
						}
 					}
				}
            }
            catch(Exception )
            {
    		   // Failures while connecting, enumerating or invoking also exit with 2, the same
    		   // code as a bad argument count.
    		   ExitProcess(2); 
            }
        }
    }
}

using System;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Reflection;

namespace MelnoNia.Framework.Manager
{
    /// <summary>
    /// Creates a mutex/semaphore to protect against multiple executable instances.
    /// Typically called at application launch.
    /// </summary>
    public class SingleInstanceDetector : IDisposable
    {
        /// <summary>
        /// How long the first instance waits to take ownership of the mutex it just created.
        /// </summary>
        private const int HandleTimeoutMs = 1000;

        public bool CanLaunch { get; set; }

        /// <summary>
        ///  Create the running executable instance protector (mutex/semaphore)
        /// </summary>
        public SingleInstanceDetector()
        {
            this.HasHandle = false;

            try
            {
                string mutexName = GenerateMutexName();

                bool mutexCreated;
                // mutexCreated is false when another process already created a mutex of this name,
                // which leaves CanLaunch false.
                // Access rules exist on Windows alone; elsewhere a named mutex is shared by name.
                this.Mutex = OperatingSystem.IsWindows()
                    ? MutexAcl.Create(false, mutexName, out mutexCreated, GenerateSecuritySettings())
                    : new Mutex(false, mutexName, out mutexCreated);
                if (mutexCreated == true)
                {
                    // A timeout throws and is caught below, so CanLaunch stays false.
                    this.HasHandle = this.Mutex.WaitOne(HandleTimeoutMs, false);
                    if (HasHandle == false)
                    {
                        throw new TimeoutException("Timeout waiting for exclusive access");
                    }
                    this.CanLaunch = true;
                }
            }
            catch (AbandonedMutexException e)
            {
                Console.WriteLine((this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name) + " ABANDONED MUTEX EXCEPTION: " + e.Message);
                // Ownership still passes on an abandoned mutex, so HasHandle is set and Dispose
                // will release it.
                this.HasHandle = true;
            }
            catch (TimeoutException e)
            {
                Console.WriteLine((this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name) + " TIME OUT EXCEPTION: " + e.Message);
            }
            catch (Exception e)
            {
                // Any other failure, such as a security or naming error, is logged and leaves
                // CanLaunch false.
                Console.WriteLine((this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name) + " EXCEPTION: " + e.Message);
            }
        }
        private Mutex Mutex { get; set; }
        /// <summary>
        /// Checks if your app has exclusive access to the mutex/ semaphore that it tries to own.
        /// </summary>
        private bool HasHandle { get; set; }

        private string GenerateMutexName()
        {

            string output = string.Empty;

            // Needs a GuidAttribute on the entry assembly. Without one, GetValue(0) throws and the
            // constructor's catch leaves CanLaunch false.
            string assemblyGuid = ((GuidAttribute)Assembly.GetEntryAssembly().GetCustomAttributes(typeof(GuidAttribute), false).GetValue(0)).Value.ToString();

            // The Global prefix makes the name visible across all Windows sessions, so one
            // instance runs per machine rather than per user session.
            output = @"Global\" + assemblyGuid;
            return output;
        }
        /// <summary>
        /// Gets a mutex security that grants everyone the right to get full access to the mutex.
        /// </summary>
        /// <returns>A mutex security that grants access.</returns>
        private MutexSecurity GenerateSecuritySettings()
        {
                // grant everyone the right to access the mutex
            MutexAccessRule rule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
            // Allowing the world SID lets processes under other accounts open the same mutex
            // instead of failing with access denied.
            MutexSecurity result = new MutexSecurity();
            result.AddAccessRule(rule);
            return result;
        }

        /// <summary>
        /// Frees the mutex/ semaphore asigned to your app instance so others can run.
        /// </summary>
        public void Dispose()
        {
            if (this.Mutex != null)
            {
                // Only the owning thread may release a mutex, so Dispose must run on the thread
                // that acquired it, or ReleaseMutex throws.
                if (this.HasHandle == true)
                {
                    this.Mutex.ReleaseMutex();
                }
                this.Mutex.Close();
            }
        }
    }
}

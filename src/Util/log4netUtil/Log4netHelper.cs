/*
 * Hands out one cached Log4netHelper per logger name, each wrapping a log4net ILog from the
 * executing assembly's repository. Before any logger is returned, GetInstance runs
 * EnsureConfigured. Under configLock, that method checks the repository once per process. It
 * applies XmlConfigurator only when nothing has configured the repository yet and the application
 * config has a log4net section.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Reflection;
using log4net;
using log4net.Config;

namespace Util.log4netUtil
{
    /// <summary>
    /// 按名称取 log4net 日志器。第一次调用时，若 log4net 尚未配置且调用程序的 .config 有 &lt;log4net&gt; 节，
    /// 则按该节配置；没有配置时日志器什么也不写。Info/Error 从不抛异常。
    /// </summary>
    public class Log4netHelper
    {
        private static readonly ConcurrentDictionary<string, Log4netHelper> loggers = new ConcurrentDictionary<string, Log4netHelper>();
        private static readonly object configLock = new object();
        private static bool configChecked = false;

        private readonly ILog log;

        private Log4netHelper(ILog log)
        {
            this.log = log;
        }

        public static Log4netHelper GetInstance(string loggerName)
        {
            EnsureConfigured();
            // A null name shares the entry of the empty name. If two threads race, GetOrAdd may
            // build two helpers, but only one is stored and both callers get that same instance.
            return loggers.GetOrAdd(loggerName ?? "", name => new Log4netHelper(LogManager.GetLogger(Assembly.GetExecutingAssembly(), name)));
        }

        public void Info(object message)
        {
            try { log.Info(message); } catch { }
        }

        public void Error(object message)
        {
            try { log.Error(message); } catch { }
        }

        private static void EnsureConfigured()
        {
            lock (configLock)
            {
                if (configChecked) return;
                // The flag is set before the try, so a failing check or Configure is not retried
                // on later calls.
                configChecked = true;
                try
                {
                    var repository = LogManager.GetRepository(Assembly.GetExecutingAssembly());
                    if (!repository.Configured && ConfigurationManager.GetSection("log4net") != null)
                    {
                        XmlConfigurator.Configure(repository);
                    }
                }
                catch { }
            }
        }
    }
}

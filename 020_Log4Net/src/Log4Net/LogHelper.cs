/*
 * Configures log4net in code and writes messages through it. Setup must run once before WriteLog.
 * It builds a text layout and adds a rolling file appender whose file name comes from the date and
 * appName. It then adds a memory appender and marks the root repository configured. The WriteLog
 * overloads log an exception at Error level, or a plain message at Info level, under a logger
 * named after the given type.
 */
using System.IO;
using System;
using System.Linq.Expressions;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;


namespace Log4Net
{
    public class LogHelper
    {
        public static void Setup(string appName)
        {
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            PatternLayout patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = "%newline %nData：%date %nID:[%thread] %nNivel：  %-5level %nClasse：%logger property: [%property{NDC}] - %nDescrição：%message%newline %n";
            patternLayout.ActivateOptions();
            RollingFileAppender roller = new RollingFileAppender();
            roller.AppendToFile = true;
            roller.File = @"C:\SYSMON\Servidor\log\";
            roller.RollingStyle = RollingFileAppender.RollingMode.Date;
            // With StaticLogFileName false, the date pattern is appended to File. This gives
            // C:\SYSMON\Servidor\log\yyyy\yyyyMM\yyyyMMdd_<appName>.txt: one file per day, in year
            // and month folders. The part in single quotes is literal text, and the doubled
            // backslashes yield one backslash each.
            roller.DatePattern = @"yyyy\\yyyyMM\\yyyyMMdd'_" + appName + ".txt'";
            roller.Layout = patternLayout;
            roller.MaxSizeRollBackups = 100;
            roller.MaximumFileSize = "1GB";
            roller.StaticLogFileName = false;
            roller.ActivateOptions();
            hierarchy.Root.AddAppender(roller);
            // The memory appender is registered alongside the file output but records no events,
            // so its memory use stays constant.
            MemoryAppender memory = new MemoryAppender();
            memory.Threshold = log4net.Core.Level.Off;
            memory.ActivateOptions();
            hierarchy.Root.AddAppender(memory);

            hierarchy.Configured = true;
        }
        public static void WriteLog(System.Type t, Exception ex)
        {
            log4net.ILog log = log4net.LogManager.GetLogger(t);
            log.Error("Error", ex);
        }

        public static void WriteLog(System.Type t, string msg)
        {
            log4net.ILog log = log4net.LogManager.GetLogger(t);
            log.Info(msg);
        }
    }
}

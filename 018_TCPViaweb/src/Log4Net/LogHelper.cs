/*
 * Configures log4net in code and offers two static shortcuts for writing entries. Setup must run
 * before logging. It builds a multi-line pattern layout, attaches a date-rolling file appender and
 * a memory appender to the root logger, then marks the repository configured. WriteLog gets a
 * logger named after the given type and writes an exception at Error level or a text at Info
 * level, and these reach the appenders that Setup added to the root.
 */
using System;
using Log4Net;
using log4net;
using log4net.Repository.Hierarchy;
using log4net.Layout;
using log4net.Appender;

namespace Log4Net
{
    public class LogHelper
    {
        public static void Setup(string appName)
        {
            // The cast exposes Root, where the appenders are attached. It throws
            // InvalidCastException if the default repository is not a Hierarchy.
            log4net.Repository.Hierarchy.Hierarchy repo = (log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository();

            PatternLayout patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = "%newline %n" +
                                              "Data：%date %n" +
                                              "ID:[%thread] %n" +
                                              "Nivel：  %-5level %n" +
                                              "Classe：%logger " +
                                              "property: [%property{NDC}] - %n" +
                                              "Descrição：%message%newline %n";
            // ActivateOptions parses the conversion pattern. It must come after the pattern is set
            // and before the layout is used.
            patternLayout.ActivateOptions();

            RollingFileAppender roller = new RollingFileAppender();
            roller.AppendToFile = true;
            roller.File = @"C:\SYSMON\Servidor\log\";
            roller.RollingStyle = RollingFileAppender.RollingMode.Date;
            // With StaticLogFileName false, the file name is File followed by this date pattern,
            // and the quoted part is literal. For appName "Srv" this gives
            // yyyy\yyyyMM\yyyyMMdd_Srv.txt, so there is a year folder, then a month folder, then
            // one file per day.
            roller.DatePattern = @"yyyy\\yyyyMM\\yyyyMMdd'_" + appName + ".txt'";
            roller.Layout = patternLayout;
            roller.MaxSizeRollBackups = 100;
            roller.MaximumFileSize = "1GB";
            roller.StaticLogFileName = false;
            roller.ActivateOptions();
            repo.Root.AddAppender(roller);

            MemoryAppender memory = new MemoryAppender();
            memory.Threshold = log4net.Core.Level.Off;
            memory.ActivateOptions();
            repo.Root.AddAppender(memory);

            // Marks the repository as configured, so log4net treats the appenders added above as
            // the active setup.
            repo.Configured = true;
        }

        public static void WriteLog(Type t, Exception ex)
        {
            // The logger is named after the type, and the entry flows up to the root appenders.
            log4net.ILog log = log4net.LogManager.GetLogger(t);
            log.Error("Error", ex);
        }

        public static void WriteLog(Type t, string msg)
        {
            log4net.ILog log = log4net.LogManager.GetLogger(t);
            log.Info(msg);
        }
    }
}

/*
 * Sets up log4net in code. Setup attaches a date-rolling text file appender to the root logger and
 * marks the repository configured. After that, WriteLog sends exceptions at Error level and
 * messages at Info level through loggers named after the caller's type. Setup should run once
 * before logging, because each call adds another appender and each event would then be written
 * again.
 */
using log4net;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using log4net.Layout;
using log4net.Appender;
using System;

namespace Log4Net
{
    public class LogHelper
    {

        /// <summary>  
        /// 初始化Log相关  
        /// </summary>  
        public static void Setup(string appName)
        {
            //获取Log 的 Hierarchy
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();

            //配置layout信息
            PatternLayout patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = "%newline %n" +
                "Data：%date %n" +
                "ID:[%thread] %n" +
                "Nivel：  %-5level %n" +
                "Classe：%logger property: " +
                "[%property{NDC}] - %n" +
                "Descrição：%message" +
                "%newline %n";
            patternLayout.ActivateOptions();


            RollingFileAppender roller = new RollingFileAppender();
            roller.AppendToFile = true;
            roller.File = @"C:\SYSMON\Servidor\log\";
            roller.RollingStyle = RollingFileAppender.RollingMode.Date;
            // With StaticLogFileName false, this pattern is appended to the folder in File. The
            // escaped backslashes give a year folder and a year-month folder, and the quoted part
            // is literal. So with appName "srv" the file is yyyy\yyyyMM\yyyyMMdd_srv.txt under
            // that folder, and a new file starts when the date changes.
            roller.DatePattern = @"yyyy\\yyyyMM\\yyyyMMdd'_"+appName+".txt'";
            roller.Layout = patternLayout;
            roller.MaxSizeRollBackups = 100;
            roller.MaximumFileSize = "1GB";
            roller.StaticLogFileName = false;
            roller.ActivateOptions();
            hierarchy.Root.AddAppender(roller);

            // The memory appender is attached but its threshold keeps it from retaining events.
            MemoryAppender memory = new MemoryAppender();
            memory.Threshold = log4net.Core.Level.Off;
            memory.ActivateOptions();
            hierarchy.Root.AddAppender(memory);

            hierarchy.Configured = true;
        }

        /// <summary>  
        /// 写入错误日志  
        /// </summary>  
        public static void WriteLog(Type t, Exception ex)
        {
            log4net.ILog log = log4net.LogManager.GetLogger(t);
            log.Error("Error", ex);
        }

        /// <summary>  
        /// 写入信息日志  
        /// </summary>  
        public static void WriteLog(Type t, string msg)
        {
            log4net.ILog log = log4net.LogManager.GetLogger(t);
            log.Info(msg);
        }
    }
}

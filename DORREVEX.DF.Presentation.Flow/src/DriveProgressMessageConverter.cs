using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace DORREVEX.DF.Presentation.Flow
{
    public class DriveProgressMessageConverter : IValueConverter
    {
        #region 接口方法

        /// <summary>
        /// 转换方法
        /// </summary>
        /// <param name="value">源对象</param>
        /// <param name="targetType">目标类型</param>
        /// <param name="parameter">参数</param>
        /// <param name="culture">多语言</param>
        /// <returns>处理后的结果</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string str = value.ToSafeString();
            if (str.StartsWith("#"))
            {
                // Only one leading "#" is dropped, so "##5%" becomes "#5%"; null or other values
                // become strings first.
                return str.Remove(0, 1);
            }
            return str;
        }

        /// <summary>
        /// 回退
        /// </summary>
        /// <param name="value">源对象</param>
        /// <param name="targetType">目标类型</param>
        /// <param name="parameter">参数</param>
        /// <param name="culture">多语言</param>
        /// <returns>处理后的结果</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

/*
 * Guard methods that throw a CustomException when a configuration value is missing. The message,
 * code and status come from ErrorTypeDescriptionReader for the matching error type.
 */
using Bellavex.Restaurant.Entity.Core;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Entity.Exceptions;

namespace Bellavex.Restaurant.Business.Config
{
    public class ConfigValidator
    {
        /// <summary>
        /// A null or "" value throws, while a whitespace-only string such as " " passes.
        /// </summary>
        public void CheckReadFileConfig(string config)
        {
            if (string.IsNullOrEmpty(config))
            {
                var prm = ErrorTypeDescriptionReader.Read(ErrorTypeEnum.NotReadFileConfig);
                throw new CustomException(prm.Message, prm.Code, prm.StatusCode, "CustomException");
            }
        }

        /// <summary>
        /// Works like the file check but reports NotReadDatabaseConfig.
        /// </summary>
        public void CheckReadDbConfig(string config)
        {
            if (string.IsNullOrEmpty(config))
            {
                var prm = ErrorTypeDescriptionReader.Read(ErrorTypeEnum.NotReadDatabaseConfig);
                throw new CustomException(prm.Message, prm.Code, prm.StatusCode, "CustomException");
            }
        }

        /// <summary>
        /// For plain ints, 0 counts as missing: 0 throws and 1 passes.
        /// </summary>
        public void CheckReadDbConfig(int config)
        {
            if (config == 0)
            {
                var prm = ErrorTypeDescriptionReader.Read(ErrorTypeEnum.NotReadDatabaseConfig);
                throw new CustomException(prm.Message, prm.Code, prm.StatusCode, "CustomException");
            }
        }
        /// <summary>
        /// Only null throws here, so a nullable 0 passes, unlike the int overload.
        /// </summary>
        public void CheckReadDbConfig(int? config)
        {
            if (config == null)
            {
                var prm = ErrorTypeDescriptionReader.Read(ErrorTypeEnum.NotReadDatabaseConfig);
                throw new CustomException(prm.Message, prm.Code, prm.StatusCode, "CustomException");
            }
        }
    }
}

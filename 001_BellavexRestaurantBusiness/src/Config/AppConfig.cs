/*
 * Holds fixed system defaults as static getters and three secret keys that are filled at run time.
 * PullConfig runs the defaults through ConfigValidator, which throws on an empty or zero value. It
 * then sets the error-message language and the key properties. TokenBuilder reads JwtSecretKey, so
 * PullConfig must run first.
 */
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.IO;

namespace Bellavex.Restaurant.Business.Config
{
    public sealed class AppConfig
    {
        private readonly ConfigValidator _validator;

        public static int SystemLanguageId { get { return 1; } }
        /// <summary>
        /// Returns the directory part of the first command-line argument, which is the running
        /// program's path.
        /// </summary>
        public string CurrentFilePath { get { return Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]); } }
        public static string SystemLanguageCode { get { return "tr"; } }
        public bool CentralApi { get; private set; }
        public static int SystemDefinedCompanyId { get { return 1; } }
        public static int CurrencyUnitId { get { return 1; } }
        public static string CurrencyUnitCode { get { return "TRY"; } }
        public static string ErrorMessageLanguageCode { get { return "tr"; } }
        public static int DefaultEmployeePin { get { return 1234; } }
        public string JwtSecretKey { get; private set; }
        public string EncryptSecretKey { get; private set; }
        public string HashSecretKey { get; private set; }
        public static int DefaultOrganizationId { get { return 1; } }

        public AppConfig(ConfigValidator validator)
        {
            _validator = validator;
        }
        /// <summary>
        /// The int overload of CheckReadDbConfig is chosen for SystemLanguageId and CurrencyUnitId,
        /// so a value of 0 would throw. The error language is initialised only after every check
        /// passes.
        /// </summary>
        public void PullConfig()
        {
            _validator.CheckReadDbConfig(SystemLanguageId);
            _validator.CheckReadDbConfig(SystemLanguageCode);
            _validator.CheckReadDbConfig(CurrencyUnitCode);
            _validator.CheckReadDbConfig(CurrencyUnitId);
            _validator.CheckReadDbConfig(ErrorMessageLanguageCode);
            Bellavex.Restaurant.Entity.Common.Config.ErrorConfig.ErrorMessageLanguageCodeInit(ErrorMessageLanguageCode);

            var jwtConfig =  $"REPLACE_WITH_JWT_SECRET_KEY_PLACEHOLDER_VALUE";
            var aesConfig =  $"REPLACE_WITH_ENCRYPT_SECRET_KEY_PLACEHOLDER";
            var sha256Config = $"REPLACE_WITH_HASH_SECRET";

            // Until this point all three keys are null. A TokenBuilder call made earlier would
            // fail when UTF8-encoding a null key.
            JwtSecretKey = jwtConfig;
            EncryptSecretKey = aesConfig;
            HashSecretKey = sha256Config;

        }
    }
}

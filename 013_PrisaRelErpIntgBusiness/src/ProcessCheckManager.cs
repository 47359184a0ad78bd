/*
 * Small null-and-empty guards that return true when data is usable, plus CheckBoolList, which
 * folds many such flags into one answer. The DTO checks evaluate all four parts before combining
 * them, so each part is tested even after one has failed.
 */
using PrisaRel.ErpIntg.Business.Dto;
using PrisaRel.ErpIntg.Business.Results;

namespace PrisaRel.ErpIntg.Business
{
    public static class ProcessCheckManager
    {
        /// <summary>
        /// Requires an EndOfDay and non-empty sales, material and payment lists. A null DTO throws
        /// on the first property read.
        /// </summary>
        public static bool CheckAddEndOfDayDto(AddEndOfDayDto addEndOfDayDto)
        {
            var checkList = new List<bool>()
            {
                CheckDataError(addEndOfDayDto.EndOfDay),
                CheckRangeDataError(addEndOfDayDto.salesTransactionsDtos),
                CheckRangeDataError(addEndOfDayDto.materialTransactionsDtos),
                CheckRangeDataError(addEndOfDayDto.paymentTransactionsDtos)
            };

            return CheckBoolList(checkList);
        }

        public static bool CheckAddRangeEndOfDayDto(AddRangeEndOfDayDto addEndOfDayDto)
        {
            var checkList = new List<bool>()
            {
                CheckRangeDataError(addEndOfDayDto.EndOfDay),
                CheckRangeDataError(addEndOfDayDto.salesTransactionsDtos),
                CheckRangeDataError(addEndOfDayDto.materialTransactionsDtos),
                CheckRangeDataError(addEndOfDayDto.paymentTransactionsDtos)
            };

            return CheckBoolList(checkList);
        }

        /// <summary>
        /// For a non-nullable value type the null test never matches, so the result is true.
        /// </summary>
        public static bool CheckDataError<T>(T data)
        {
            if (data == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A result passes only when it succeeded and carries data.
        /// </summary>
        public static bool CheckDataError<T>(this Result<T> result)
        {
            return result.Success && CheckDataError(result.Data);
        }

        public static bool CheckRangeDataError<T>(this List<T> data)
        {
            if (data == null || data?.Count <= 0)
            {
                return false;
            }

            return true;
        }

        public static bool CheckBoolList(List<bool> list)
        {
            // An empty list passes, because it holds no false.
            if (list == null || list.Where(x => x == false).Count() > 0)
            {
                return false;
            }

            return true;
        }
    }
}

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class SubMenuGroupDetailDto
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        ///     Menü grubuna kadar olan menu group id'leri, ağaç yapısı
        /// </summary>
        public List<int> Hierarchy{ get; set; }
    }
}

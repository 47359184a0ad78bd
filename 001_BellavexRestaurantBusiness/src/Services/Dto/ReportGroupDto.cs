/*
 * Report group shapes: name-only create and update bodies, a read view with Deleted, and a patch
 * whose nullable Deleted allows leaving the flag out.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class ReportGroupCreateDto 
    {
        public string Name { get; set; }

    }

    public class ReportGroupDto 
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Deleted { get; set; }


    }

    public class ReportGroupPatchDto 
    {
        
        public bool? Deleted { get; set;}


    }

    public class ReportGroupUpdateDto 
    {
        public string Name { get; set; }


    }
}

/*
 * Contract for objects that take repair amounts, report repairability and category.
 */
namespace Game {

	public interface IRepairable {
		
		void repair (float amount);
		
		bool isRepairable ();

		RepairableType getRepairableType ();
	}

}

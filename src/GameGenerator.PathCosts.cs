using UnityEngine;


using Gamelogic.Grids;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
	
	/// <summary>
	/// The hex distance between the two cells: AStar takes it as the heuristic estimate.
	/// </summary>
	private static float DistanceEstimate(FlatHexPoint p, FlatHexPoint q)
    {
		return p.DistanceFrom(q);
	}
	/// <summary>
	/// Every step costs one regardless of the cells, so only the number of steps counts: AStar
	/// takes it as the cost between neighbours.
	/// </summary>
	private static float StepCost(FlatHexPoint p, FlatHexPoint q)
    {
		return 1f;
	}
   	/// <summary>
   	/// Same distance rule as DistanceEstimate.
   	/// </summary>
   	private static float CusteAcumuladoDois(FlatHexPoint p, FlatHexPoint q)
    {
		return p.DistanceFrom(q);
	}
	/// <summary>
	/// Same flat cost of one as StepCost.
	/// </summary>
	private static float CusteAleatorioDois(FlatHexPoint p, FlatHexPoint q)
    {
		return 1;
	}
    private static float CusteAcumuladoTres(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }
    private static float CusteAleatorioTres(FlatHexPoint p, FlatHexPoint q)
    {
        return 1;
    }

    private static float CusteAcumuladoQuatro(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }
    private static float CusteAleatorioQuatro(FlatHexPoint p, FlatHexPoint q)
    {
        return 1;
    }

    private static float CusteAcumuladoCinco(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }
    private static float CusteAleatorioCinco(FlatHexPoint p, FlatHexPoint q)
    {
        return 1;
    }
}

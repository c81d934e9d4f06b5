/*
 * Plays a program of cells against the simulated drone by turning each cell into held-key flags on
 * the SimulationManager. Play_NextCell sets or clears one flag, picked by the cell's move and the
 * control mode. Finish_ProgramPlay then clears all eight flags so no key stays held.
 */
using UnityEngine;

public class SimulationProgramManager : ProgramManager {

	public GameObject		_goCellEditArea;

	public override void Finish_ProgramPlay(){
		// While recording, finishing does nothing: neither the base handling nor the flag reset
		// runs.
		if(_bIsREC)
			return;

		base.Finish_ProgramPlay ();

		SimulationManager sim = _main._SimulationManager;
		sim._bIsUp_Click = false;		sim._bIsDown_Click = false;
		sim._bIsLeft_Click = false;		sim._bIsRight_Click = false;
		sim._bIsW_Click = false;		sim._bIsS_Click = false;
		sim._bIsA_Click = false;		sim._bIsD_Click = false;
	}

	protected override void Play_NextCell(){
		SimulationManager sim = _main._SimulationManager;
		Each_Cell cell = _lstCell [_nPlayCellNumber - 1];
		// Modes A and C swap the vertical and forward keys relative to B and D. Modes A and B swap
		// strafing and turning relative to C and D. For example, FORWARD sets the W flag in mode A
		// but the Up flag in mode B.
		bool bIsModeAC = sim._eControlMode == EMode.A || sim._eControlMode == EMode.C;
		bool bIsModeAB = sim._eControlMode == EMode.A || sim._eControlMode == EMode.B;

		switch(cell._eCurMove){
		case EMove.UP:
			if(bIsModeAC) sim._bIsUp_Click = cell._bIsOn; else sim._bIsW_Click = cell._bIsOn;
			break;
		case EMove.DOWN:
			if(bIsModeAC) sim._bIsDown_Click = cell._bIsOn; else sim._bIsS_Click = cell._bIsOn;
			break;
		case EMove.FORWARD:
			if(bIsModeAC) sim._bIsW_Click = cell._bIsOn; else sim._bIsUp_Click = cell._bIsOn;
			break;
		case EMove.BACKWARD:
			if(bIsModeAC) sim._bIsS_Click = cell._bIsOn; else sim._bIsDown_Click = cell._bIsOn;
			break;
		case EMove.LEFT:
			if(bIsModeAB) sim._bIsLeft_Click = cell._bIsOn; else sim._bIsA_Click = cell._bIsOn;
			break;
		case EMove.RIGHT:
			if(bIsModeAB) sim._bIsRight_Click = cell._bIsOn; else sim._bIsD_Click = cell._bIsOn;
			break;
		case EMove.LEFT_TURN:
			if(bIsModeAB) sim._bIsA_Click = cell._bIsOn; else sim._bIsLeft_Click = cell._bIsOn;
			break;
		case EMove.RIGHT_TURN:
			if(bIsModeAB) sim._bIsD_Click = cell._bIsOn; else sim._bIsRight_Click = cell._bIsOn;
			break;
		// Take-off happens only from READY and landing only while FLY; in any other state these
		// cells do nothing.
		case EMove.RESET_YAW:
			if(sim._Each_SimDrone1._eDroneState == EDroneState.READY)
				sim._Each_SimDrone1.TakeOff();
			break;
		case EMove.LANDING:
			if(sim._Each_SimDrone1._eDroneState == EDroneState.FLY)
				sim._Each_SimDrone1.Landing();
			break;
		}
	}
}

/*
 * Tests NoLine, which keeps world positions for its child points, and the parts built on it: a
 * point placed by percent, a mover that runs and repeats past the ends, splines that supply
 * points, a grid mesh, a warble and a scrolling material, and a buoyant volume. Line builds a
 * rotated object with child points and adds NoLine last; Near compares vectors within 0.001; F
 * reads private fields or first writes them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using R = NoLinePointMover.Repeat;

public class LineTests : TestBase
{
	static NoLine Line(Vector3 inEuler, params Vector3[] inPoints)
	{
		GameObject aLine = new GameObject("Line");
		aLine.transform.rotation = Quaternion.Euler(inEuler);
		foreach (Vector3 aPoint in inPoints)
		{
			GameObject aChild = new GameObject("Point");
			aChild.transform.parent = aLine.transform;
			aChild.transform.localPosition = aPoint;
		}
		// NoLine is added only after the rotation and child points are in place.
		return aLine.AddComponent<NoLine>();
	}

	static void Near(Vector3 inExpected, Vector3 inActual)
	{
		Assert.True((inExpected - inActual).magnitude < 1e-3f, inExpected + " != " + inActual);
	}

	// A private field, first written when given a value (as the scene file would).
	static object F(object inObject, string inName, object inValue = null)
	{
		FieldInfo aField = inObject.GetType().GetField(inName, BindingFlags.NonPublic | BindingFlags.Instance);
		// A null inValue only reads, so this cannot set a field to null; a wrong name makes
		// GetField give null and the next call throw.
		if (inValue != null)
			aField.SetValue(inObject, inValue);
		return aField.GetValue(inObject);
	}

	[Fact]
	public void LineRecomputesOnlyWhenTurned()
	{
		NoLine aLine = Line(new Vector3(0, 90, 0), Vector3.zero, new Vector3(0, 0, 10));
		int aMoved = 0;
		aLine.HandleLineMoved += () => aMoved++;
		Host.Step();
		Assert.Equal(0, aMoved);
		aLine.transform.rotation = Quaternion.identity;
		Host.Step(2, 1f / 30f);
		// No HandleLineMoved on the first step; after the line turns it fires once over two
		// frames, and point 1 matches its child's world position.
		Assert.Equal(1, aMoved);
		Near(aLine.transform.GetChild(1).position, aLine.mPositions[1].mPosition);

		NoLine aOther = Line(Vector3.zero, Vector3.zero, new Vector3(0, 0, 10));
		aOther.SetRotationInfo(Quaternion.Euler(0, 90, 0), 1);
		aOther.UpdateRotations();
		aOther.ForceWorldUpdate();
		aOther.ForceWorldUpdate();
		// (0, 0, 10) turned 90 degrees about y gives (10, 0, 0), reached through UpdateRotations
		// and ForceWorldUpdate without a step.
		Near(new Vector3(10, 0, 0), aOther.mPositions[1].mPosition);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LineRaceMembersAnswerFromWorldPoints()
	{
		// World points (0,0,0), (10,0,0), (10,8,-6).
		NoLine aLine = Line(new Vector3(0, 90, 0), Vector3.zero, new Vector3(0, 0, 10), new Vector3(6, 8, 10));
		Vector3 aPos, aDir, aB, aP;
		Assert.Equal(8f, aLine.mPositions[2].mY, 3);
		// The length is 10 plus the second segment (0, 8, -6), also 10 long, so 20.
		Assert.Equal(20f, aLine.GetLength(), 3);
		// Distance 15 is 5 into the second segment: (10, 0, 0) plus half of (0, 8, -6); distance
		// 25 is past the end and gives the last point.
		Near(new Vector3(10, 4, -3), aLine.GetPointAtDistance(15, out aDir));
		Near(new Vector3(10, 8, -6), aLine.GetPointAtDistance(25, out aDir));
		aLine.GetNearestPosition(new Vector3(4, 3, 1), out aPos, out aDir);
		// (4, 3, 1) is nearest the first segment at (4, 0, 0), and its distance from the end is 20
		// - 4 = 16.
		Near(new Vector3(4, 0, 0), aPos);
		Near(Vector3.right, aDir);
		Assert.Equal(16f, aLine.GetDistanceFromEnd(new Vector3(4, 3, 1)), 3);
		// At distance 5 on the +x segment the right side is -z in Unity's left-handed space,
		// scaled to 2.
		Near(new Vector3(0, 0, -2), aLine.GetRight(5, 2));
		aLine.GetPointComponents(1, out aPos, out aB, out aP);
		Near(new Vector3(10, 8, -6), aB);
		// For index 1, aB is the next point and aP the unit direction toward it, (0, 8, -6) / 10.
		Near(new Vector3(0, .8f, -.6f), aP);
	}

	[Fact]
	public void LinePointPlacesAlongAndFollowsLine()
	{
		NoLine aLine = Line(Vector3.zero, new Vector3(-5, -5, 10), new Vector3(5, 5, 10), new Vector3(15, 15, 10));
		NoLinePoint aPoint = Add<NoLinePoint>("Point", new GameObject("Holder"));
		aPoint.mLine = aLine;
		aPoint.mPercent = .25f;
		aPoint.mIsOrientToLine = true;
		aPoint.Reset();
		// Both segments are 10√2 long, so 25% of 20√2 is the middle of the first, (0, 0, 10).
		Near(new Vector3(0, 0, 10), aPoint.transform.position);
		Near(new Vector3(1, 1, 0).normalized, aPoint.transform.rotation * Vector3.right);
		aPoint.TranslateAlongLine(.5f);
		// Adding 50% gives 75%, the middle of the second segment; TranslatePercentOfLine(1) then
		// reaches the last point even after the holder moves.
		Near(new Vector3(10, 10, 10), aPoint.transform.position);
		aPoint.transform.parent.position = new Vector3(0, 0, 5);
		aPoint.TranslatePercentOfLine(1);
		Near(new Vector3(15, 15, 10), aPoint.transform.position);

		aLine.transform.rotation = Quaternion.Euler(0, 0, 90);
		Host.Step();
		// After the line turns and a step, the point stays at 75%, halfway between child 1 and
		// child 2.
		Near((aLine.transform.GetChild(1).position + aLine.transform.GetChild(2).position) * .5f, aPoint.transform.position);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LineMoverRaisesAndRepeatsPastEnds()
	{
		NoLine aLine = Line(Vector3.zero, Vector3.zero, new Vector3(0, 0, 10));
		GameObject aHolder = new GameObject("Holder");
		R[] aRepeats = { R.kLoop, R.kHold, R.kStop, R.kLoop };
		float[] aOverages = new float[4], aPercents = { 0, .99f, 1, .99f };
		int[] aEnds = new int[4];
		NoLinePointMover[] aMovers = new NoLinePointMover[4];
		for (int i = 0; i < 4; i++)
		{
			NoLinePointMover aMover = aMovers[i] = Add<NoLinePointMover>("Mover", aHolder);
			aMover.mLine = aLine;
			aMover.mRepeat = aRepeats[i];
			aMover.mVel = i < 3 ? .8f : -.8f;
			aMover.mLinePoint.mPercent = i < 3 ? 0 : .9f;
			int j = i;
			aMover.HandleEndOfLine += () => aEnds[j]++;
			aMover.HandleEndOfLineWithOverage += o => aOverages[j] = o;
		}
		Host.Step(3, .5f);
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(1, aEnds[i]);
			// Read as fractions per second: 0.8 × 1.5 s = 1.2, 0.2 past the end, and the reversed
			// mover goes 0.9 - 1.2 = -0.3. Each raises one end; kLoop ends at 0, kHold at 0.99,
			// kStop at 1 and the reversed kLoop at 0.99.
			Assert.Equal(i < 3 ? .2f : -.3f, aOverages[i], 4);
			Assert.Equal(aPercents[i], aMovers[i].mLinePoint.mPercent, 4);
		}
		Host.Step(.5f);
		Assert.Equal(1, aEnds[0]);
		// The looping mover restarts from 0 and covers 0.4 in the next 0.5 s without a second end.
		Assert.Equal(.4f, aMovers[0].mLinePoint.mPercent, 4);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LineMoverAppliesMovementForTheRace()
	{
		NoLine aLine = Line(Vector3.zero, Vector3.zero, new Vector3(0, 0, 20));
		NoLinePointMover aMover = Add<NoLinePointMover>("Mover", new GameObject("Holder"));
		aMover.enabled = false;
		aMover.mLine = aLine;
		// Setting mLine hands the same line to the mover's NoLinePoint; the mover is disabled so
		// only ApplyMovement moves it.
		Assert.Same(aLine, aMover.mLinePoint.mLine);
		float aOverage = -1;
		aMover.HandleEndOfLineWithOverage += o => aOverage = o;
		aMover.mSpeed = 10;
		aMover.mSpeedAim = 20;
		Host.Step(.5f);
		aMover.ApplyMovement();
		Assert.Equal(15f, aMover.mSpeed, 3);
		// Speed 15 over the 0.5 s step gives 7.5 along the 20-long line, with no end reached.
		Near(new Vector3(0, 0, 7.5f), aMover.transform.position);
		Assert.Equal(-1f, aOverage);
		aMover.mPosition = 15;
		aMover.ApplyMovement();
		Near(new Vector3(0, 0, 20), aMover.transform.position);
		// From 15 the move passes 20; the transform is held at the end and the 3.75 overage is
		// reported.
		Assert.Equal(3.75f, aOverage, 3);
		aMover.Stop();
		Assert.Equal(0f, aMover.mSpeed + aMover.mSpeedAim);
	}

	[Fact]
	public void LineMultiSplineBuildsLineFromNodes()
	{
		GameObject aMinor = new GameObject("MenuNodeMinor");
		for (int i = 1; i <= 4; i++)
		{
			GameObject aHandle = new GameObject("Handle");
			aHandle.transform.parent = aMinor.transform;
			aHandle.transform.localPosition = new Vector3(0, 0, 8 * i);
		}
		// The registered resource holds four handles at z 8, 16, 24 and 32, which new nodes are
		// made from.
		Host.RegisterResource("MenuNodeMinor", aMinor);
		NoLine aLine = Line(Vector3.zero, Vector3.zero, new Vector3(0, 0, 40));
		GameObject aEnd = aLine.transform.GetChild(1).gameObject;
		aEnd.AddComponent<MenuNode>();
		NoMultiSpline aMulti = Add<NoMultiSpline>("Multi");
		F(aMulti, "mLine", aLine);
		F(aMulti, "mSplines", new List<NoSpline>());

		aMulti.CreateNode();
		NoSpline aFirst = aMulti.transform.GetChild(0).GetComponent<NoSpline>();
		aMulti.UpdateLine();
		// The line's z values are 0, 8, 16, 24 and 40: its start and end with handle depths
		// between.
		Assert.Equal(new[] { 0f, 8, 16, 24, 40 }, aLine.mPositions.Select(p => p.mPosition.z));
		Assert.Equal(1, aFirst.mSteps);
		aMulti.index = 3;
		Assert.Equal(new[] { 3 }, aEnd.GetComponent<MenuNode>().mMenuIndexes);
		// Setting index 3 stores it in the end point's MenuNode and moves that object to the
		// menu-node layer.
		Assert.Equal(Layers.MENU_NODES, aEnd.layer);

		aMinor.transform.position = new Vector3(1, 0, 0);
		aMulti.CreateNode();
		Transform aHandle0 = aMulti.transform.GetChild(1).GetChild(0);
		aMulti.DestroySpline(aFirst);
		Assert.True(aFirst == null);
		Assert.Same(aHandle0, ((Transform[])F(aMulti.transform.GetChild(0).GetComponent<NoSpline>(), "mHandles"))[0]);
		// The remaining spline, now child 0, uses the second node's handles, so line point 1 picks
		// up the resource's x shift of 1.
		Near(new Vector3(1, 0, 8), aLine.mPositions[1].mPosition);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LinePlaneBuildsGridMesh()
	{
		NoPlane aPlane = Add<MeshFilter>("Plane").gameObject.AddComponent<NoPlane>();
		aPlane.mColums = 3;
		aPlane.mRows = 2;
		aPlane.mSize = 2;
		Host.Step();
		Mesh aMesh = aPlane.GetComponent<MeshFilter>().mesh;
		Assert.Equal("Plane", aMesh.name);
		Assert.Equal(new Vector3(2, 4, 0), aMesh.vertices[5]);
		// Three columns by two rows give six vertices and two cells, each split into two
		// triangles, such as 0, 4, 1 and 0, 3, 4.
		Assert.Equal(new[] { 0, 4, 1, 0, 3, 4, 1, 5, 2, 1, 4, 5 }, aMesh.triangles);
		Assert.Equal(new Vector2(2, 4), aMesh.uv[5]);
		aPlane.SetUVScaleOneToOne();
		Assert.Equal(new Vector2(1, 2), aMesh.uv[5]);
		aPlane.SetUVScale(.5f, 3);
		// One-to-one turns this uv from (2, 4) into (1, 2) at size 2, and SetUVScale(0.5, 3) then
		// gives (0.5, 6).
		Assert.Equal(new Vector2(.5f, 6), aMesh.uv[5]);
		aPlane.uvs = new Vector2[1];
		aPlane.verts = new Vector3[1];
		Assert.Single(aMesh.uv);
		Assert.Single(aMesh.vertices);

		GameObject aOther = new GameObject("Other");
		aOther.SetActive(false);
		aOther.AddComponent<MeshFilter>();
		NoPlane aAwake = aOther.AddComponent<NoPlane>();
		aAwake.mIsBuildOnAwake = true;
		aAwake.mColums = aAwake.mRows = 2;
		aAwake.mDir = NoPlane.TriangleDir.kRightLeft;
		aOther.SetActive(true);
		// With mIsBuildOnAwake the mesh is built when the object activates; kRightLeft orders the
		// 2 × 2 grid as 2, 1, 0 and 2, 3, 1.
		Assert.Equal(new[] { 2, 1, 0, 2, 3, 1 }, aOther.GetComponent<MeshFilter>().mesh.triangles);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LineWarbleResetsAndMaterialScrolls()
	{
		NoWarble aWarble = new NoWarble(new NoRange(1, 2), new NoRange(1, 2), 0);
		NoSpline aLeft = Add<NoSpline>("Left"), aRight = Add<NoSpline>("Right");
		F(aWarble, "mLeftSpline", aLeft);
		F(aWarble, "mRightSpline", aRight);
		F(aWarble, "mCurrentX", 5f);
		aWarble.Reset();

		MeshRenderer aRenderer = Add<MeshRenderer>("Scroll");
		Material aShared = aRenderer.sharedMaterial = new Material();
		aRenderer.gameObject.AddComponent<NoScrollMaterial>().mPropertyName = "_MainTex";
		Host.Step(2, 1f);
		Assert.True(aLeft == null && aRight == null);
		// Reset destroys both splines and zeroes mCurrentX; the destroys show only after a step.
		Assert.Equal(0f, F(aWarble, "mCurrentX"));
		Assert.NotSame(aShared, aRenderer.sharedMaterial);
		Assert.Equal(new Vector2(.2f, 0), aRenderer.sharedMaterial.GetTextureOffset("_MainTex"));
		// The scroller works on a new material instance: the copy is offset 0.2 after two
		// one-second steps and the shared original stays at zero.
		Assert.Equal(Vector2.zero, aShared.GetTextureOffset("_MainTex"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LineBuoyantVolumePushesUpUntilTurnedOff()
	{
		Rigidbody aBody = Add<Rigidbody>("Float");
		aBody.mass = 1030;
		aBody.useGravity = false;
		aBody.position = new Vector3(0, .5f, 0);
		NoBuoyantVolume aVolume = aBody.gameObject.AddComponent<NoBuoyantVolume>();
		aVolume.mRigidbody = aBody;
		aVolume.mRadius = .5f;
		aVolume.mIsHorizontalForceActive = true;
		Host.SetKey(KeyCode.DownArrow, true);
		Host.Step(2, .1f);
		float aUp = 9.81f * .1f;
		// Two steps add only one 0.1 s of 9.81 upward acceleration.
		Assert.Equal(aUp, aBody.velocity.y, 5);
		Host.Step(.1f);
		// The next step adds 9.81 × 1030 up, less 5 × the current upward velocity, over the 1030
		// mass for 0.1 s; x gains 0.3 / 1030 with DownArrow held.
		Assert.Equal(aUp + (9.81f * 1030 - aUp * 5) / 1030 * .1f, aBody.velocity.y, 5);
		Assert.Equal(.3f / 1030, aBody.velocity.x, 6);
		aVolume.SetIsActive(false);
		Vector3 aVelocity = aBody.velocity;
		Host.Step(.1f);
		// While inactive the volume leaves the velocity untouched.
		Assert.Equal(aVelocity, aBody.velocity);
		aVolume.SetIsActive(true);
		aBody.position = new Vector3(0, 5, 0);
		Host.Step(.1f);
		aBody.velocity = Vector3.zero;
		Host.Step(.1f);
		// Moved up to y 5, the body gains no upward velocity in a step.
		Assert.Equal(0f, aBody.velocity.y);
		Assert.Empty(Host.Errors);
	}
}

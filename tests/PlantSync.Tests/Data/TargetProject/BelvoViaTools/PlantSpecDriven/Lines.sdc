<SpecDriven spec="CS150" rating="150" />
